using Atomic.Elements;
using Atomic.Entities;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Copies the serialized transform's current position and rotation into the entity's world
    /// position and rotation; scale is not copied.
    /// </summary>
    [Serializable]
    public sealed class WorldTransformBaker : IEntityInstaller<IGameEntity>
    {
        // Members
        [SerializeField] private Transform _transform;

        // Methods
        public void Install(IGameEntity entity)
        {
            // Install Position
            var position = entity.GetWorldPosition();
            position.Value = _transform.position;

            // Install Rotation
            var rotation = entity.GetWorldRotation();
            rotation.Value = _transform.rotation;
        }
    }
}
