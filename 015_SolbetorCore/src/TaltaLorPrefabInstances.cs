/*
 * Holds an ordered list of Transforms that callers append to and reset, exposed to readers only
 * through a read-only view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorPrefabInstances : TaltaLorMonoBehaviour
    {
        public IReadOnlyList<Transform> PrefabInstances => _prefabInstances;
        private readonly List<Transform> _prefabInstances = new List<Transform>();

        public void Add(Transform instance)
        {
            _prefabInstances.Add(instance);
        }

        public void Clear()
        {
            _prefabInstances.Clear();
        }
    }
}
