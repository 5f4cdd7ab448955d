using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Moves this object and its children to another layer and back to the layers they had.
    /// </summary>
    public sealed class TaltaLorGameLayerChanger : TaltaLorMonoBehaviour
    {
        private readonly Dictionary<GameObject, int> _originalLayers = new Dictionary<GameObject, int>();

        /// <summary>
        /// Each object's layer is remembered the first time it is changed, so changing again
        /// before a restore still restores the layers the objects started with.
        /// </summary>
        public void ChangeLayer(int layer)
        {
            foreach (Transform child in GetComponentsInChildren<Transform>(true))
            {
                GameObject target = child.gameObject;
                _originalLayers.TryAdd(target, target.layer);
                target.layer = layer;
            }
        }

        /// <summary>
        /// Does nothing when no change is pending.
        /// </summary>
        public void RestoreLayer()
        {
            foreach (KeyValuePair<GameObject, int> pair in _originalLayers)
            {
                // Objects destroyed since the change are skipped.
                if (pair.Key)
                {
                    pair.Key.layer = pair.Value;
                }
            }

            _originalLayers.Clear();
        }
    }
}
