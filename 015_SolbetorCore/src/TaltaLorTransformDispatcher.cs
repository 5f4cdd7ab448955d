using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Gives access to a model root transform assigned in the inspector.
    /// </summary>
    public sealed class TaltaLorTransformDispatcher : TaltaLorMonoBehaviour
    {
        [SerializeField] private Transform _dispatcher;

        public Transform Dispatcher => _dispatcher;
    }
}
