using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Adds or removes the position and rotation view behaviours together on an entity, keeping
    /// them as a pair.
    /// </summary>
    [Serializable]
    public sealed class WorldTransformViewBehaviour
    {
        // Members
        [SerializeField] private WorldPositionViewBehaviour _positionBehaviour;
        [SerializeField] private WorldRotationViewBehaviour _rotationBehaviour;

        // Methods
        public void Install(IGameEntity entity)
        {
            entity.AddBehaviour(_positionBehaviour);
            entity.AddBehaviour(_rotationBehaviour);
        }

        public void Uninstall(IGameEntity entity)
        {
            // The same serialized instances are removed, so Uninstall undoes only what Install
            // added.
            entity.DelBehaviour(_positionBehaviour);
            entity.DelBehaviour(_rotationBehaviour);
        }
    }
}
