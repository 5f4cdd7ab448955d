/*
 * Takes the target parts straight from the inspector array; an empty or unassigned array makes
 * Rebuild log an error and leave no parts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorTargetCollidersManual : TaltaLorTargetColliders
    {
        [Header("Target Parts")]
        [SerializeField] private Collider[] _colliders;

        protected override IReadOnlyList<Collider> CollectColliders()
        {
            return _colliders;
        }
    }
}
