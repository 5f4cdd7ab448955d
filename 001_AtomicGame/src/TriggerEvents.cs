using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Re-raises the trigger messages of its collider as events.
    /// </summary>
    public sealed class TriggerEvents : MonoBehaviour
    {
        public event Action<Collider> OnEntered;
        public event Action<Collider> OnExited;

        private void OnTriggerEnter(Collider other) => OnEntered?.Invoke(other);

        private void OnTriggerExit(Collider other) => OnExited?.Invoke(other);
    }
}
