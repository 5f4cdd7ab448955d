/*
 * Carries everything a weapon hit passes to its handlers: hit point, weapon use, physics config,
 * how the hit was detected and its raycast or overlap results, an animator dispatcher, and a
 * free-form Extra dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public class TaltaLorWeaponEventArgs
    {
        public Vector3 HitPoint { get; set; }

        public TaltaLorWeaponUse WeaponUse { get; set; }

        /// <summary>
        /// Get-only, so callers fill the existing instance, for example with CopyFrom, rather than
        /// replace it.
        /// </summary>
        public TaltaLorWeaponConfigArgs WeaponConfigArgs { get; } = new();

        public TaltaLorPhysicsType PhysicsType { get; set; }
        public RaycastHit HitInfo { get; set; }
        public IReadOnlyCollection<Collider> HitColliders { get; set; } = new List<Collider>();

        public TaltaLorAnimatorDispatcherCommon AnimatorDispatcher { get; set; }

        public Dictionary<string, object> Extra { get; } = new();

        public bool IsRayCast()
        {
            // A raycast counts only when the stored hit actually has a collider.
            return PhysicsType == TaltaLorPhysicsType.RayCast &&
                   HitInfo.collider;
        }

        public bool IsOverlaps()
        {
            return PhysicsType == TaltaLorPhysicsType.Overlap &&
                   HitColliders.Count > 0;
        }
    }
}
