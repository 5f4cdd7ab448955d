/*
 * Registers the inspector-assigned rigidbody and collider as entity values for other code to read.
 */
namespace Atomic.Game
{
    using System;
    using UnityEngine;

    [Serializable]
    public sealed class PhysicsInstaller
    {
        [SerializeField] private Rigidbody _rigidbody;
        [SerializeField] private Collider _collider;

        public void Install(IGameEntity entity)
        {
            GameEntityAPI.AddRigidBody(entity, _rigidbody);
            GameEntityAPI.AddCollider(entity, _collider);
        }
    }
}
