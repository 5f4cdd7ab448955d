namespace Atomic.Game
{
    using System;
    using Elements;
    using UnityEngine;

    [Serializable]
    public class TransformMoveInstaller
    {
        /// <summary>
        /// Default speed is in units per second, scaled by the fixed delta.
        /// </summary>
        [SerializeField]
        private ReactiveVariable<float> _moveSpeed = 3.125f;
        [SerializeField] private Request<Vector3> _moveRequest = new();
    }
}
