/*
 * Collects target parts from an optional root collider plus every collider, inactive ones
 * included, under the object that the referenced TaltaLorTransformDispatcher exposes as
 * Dispatcher.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorTargetCollidersDispatcher : TaltaLorTargetColliders
    {
        [SerializeField] private Collider _rootCollider;
        [SerializeField] private TaltaLorTransformDispatcher _transformDispatcher;

        protected override IReadOnlyList<Collider> CollectColliders()
        {
            var colliders = new List<Collider>();

            if (_rootCollider != null)
            {
                colliders.Add(_rootCollider);
            }

            if (_transformDispatcher != null && _transformDispatcher.Dispatcher != null)
            {
                var dispatcherColliders = _transformDispatcher.Dispatcher.GetComponentsInChildren<Collider>(true);

                foreach (var collider in dispatcherColliders)
                {
                    if (collider == null) { continue; }
                    // Skips the root collider when it also lies under the dispatcher object, since
                    // a second entry would double its weight.
                    if (colliders.Contains(collider)) { continue; }

                    colliders.Add(collider);
                }
            }

            return colliders;
        }
    }
}
