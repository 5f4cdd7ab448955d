/*
 * Uses every collider under the assigned transform, inactive ones included, as target parts. The
 * transform must be set before Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorTargetCollidersAuto : TaltaLorTargetColliders
    {
        [SerializeField] private Transform _transform;

        protected override IReadOnlyList<Collider> CollectColliders()
        {
            return _transform.GetComponentsInChildren<Collider>(true);
        }
    }
}
