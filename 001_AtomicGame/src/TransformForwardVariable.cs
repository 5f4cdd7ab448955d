/*
 * Exposes a transform's forward direction as a read/write variable. Reads return the live forward
 * vector, and writes turn the transform to face the given vector.
 */
namespace Atomic.Game
{
    using System;
    using Elements;
    using UnityEngine;

    [Serializable]
    public sealed class TransformForwardVariable :
        IVariable<Vector3>
    {
        private readonly Transform _transform;

        public TransformForwardVariable(Transform transform)
        {
            // A null transform is rejected at construction rather than on first access.
            if (transform == null)
            {
                throw new ArgumentNullException(nameof(transform));
            }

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
