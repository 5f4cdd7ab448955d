namespace Atomic.Game
{
    using System;

    using Elements;
    using UnityEngine;

    [Serializable]
    public sealed class TransformRotationInstaller
    {
        /// <summary>
        /// 720 degrees per second allows a half turn in 0.25 s.
        /// </summary>
        [SerializeField] private Const<float> _rotationSpeed = 720f;
        [SerializeField] private Const<bool> _rotateToMove = true;
        [SerializeField] private Request<Vector3> _rotateRequest = new();
    }
}
