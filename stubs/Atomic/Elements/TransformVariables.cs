// Replacement for Atomic.Elements: live views over a transform's position, rotation and scale.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    public sealed class TransformPositionVariable : IVariable<Vector3>
    {
        private readonly Transform _transform;

        public TransformPositionVariable(Transform transform)
        {
            _transform = transform ? transform : throw new ArgumentNullException(nameof(transform));
        }

        public Vector3 Value
        {
            get => _transform.position;
            set => _transform.position = value;
        }
    }

    public sealed class TransformRotationVariable : IVariable<Quaternion>
    {
        private readonly Transform _transform;

        public TransformRotationVariable(Transform transform)
        {
            _transform = transform ? transform : throw new ArgumentNullException(nameof(transform));
        }

        public Quaternion Value
        {
            get => _transform.rotation;
            set => _transform.rotation = value;
        }
    }

    public sealed class TransformScaleVariable : IVariable<Vector3>
    {
        private readonly Transform _transform;

        public TransformScaleVariable(Transform transform)
        {
            _transform = transform ? transform : throw new ArgumentNullException(nameof(transform));
        }

        public Vector3 Value
        {
            get => _transform.localScale;
            set => _transform.localScale = value;
        }
    }
}
