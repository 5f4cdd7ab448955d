using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Mirrors the entity's world position onto the serialized transform. Init observes the
    /// reactive position, and Dispose ends that observation.
    /// </summary>
    [Serializable]
    public sealed class WorldPositionViewBehaviour : IGameEntityInit, IGameEntityDispose
    {
        // Members
        [SerializeField] private Transform _transform;

        // Instance Variables
        private IReactiveValue<Vector3> _position;
        private Subscription<Vector3> _subscription;

        // Methods
        public void Init(IGameEntity entity)
        {
            _position = entity.GetWorldPosition();
            _subscription = _position.Observe(OnPositionChanged);
        }
 
        public void Dispose(IGameEntity entity)
        {
            // Without this, the transform would keep following the position after the entity is
            // disposed.
            _subscription.Dispose();
        }

        private void OnPositionChanged(Vector3 position)
            => _transform.position = position;
    }
}
