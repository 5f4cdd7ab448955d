using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Mirrors the entity's world rotation onto the serialized transform. Init observes the
    /// reactive rotation, and Dispose ends the observation.
    /// </summary>
    [Serializable]
    public sealed class WorldRotationViewBehaviour : IGameEntityInit, IGameEntityDispose
    {
        // Members
        [SerializeField] private Transform _transform;

        // Instance Variables
        private IReactiveValue<Quaternion> _rotation;
        private Subscription<Quaternion> _subscription;

        // Methods
        public void Init(IGameEntity entity)
        {
            _rotation = entity.GetWorldRotation();
            _subscription = _rotation.Observe(OnRotationChanged);
        }

        public void Dispose(IGameEntity entity)
        {
            // Without this, the transform would keep following the rotation after the entity is
            // disposed.
            _subscription.Dispose();
        }

        private void OnRotationChanged(Quaternion rotation)
            => _transform.rotation = rotation;
    }
}
