/*
 * Exposes a transform's forward direction as a variable with no cached state. Reading returns the
 * current transform.forward, and setting assigns it, which turns the transform to face that
 * direction.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    [Serializable]
    public sealed class TransformForwardVariable : IVariable<Vector3>
    {
        readonly Transform _transform;

        public TransformForwardVariable(Transform transform)
        {
            if (transform == null)
                throw new ArgumentNullException(nameof(transform));

            _transform = transform;
        }

        public Vector3 Value
        {
            get => _transform.forward;
            set => _transform.forward = value;
        }

        public Vector3 Invoke() => _transform.forward;
    }
}
