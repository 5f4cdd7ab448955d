/*
 * Decides which colliders the character motor may collide with by checking them against a
 * serialized ignore list; the other hit callbacks are empty overrides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public class YuKiCollisionModule : YuKiCharacterModule
    {
        [SerializeField] private List<Collider> _ignoredColliders = new List<Collider>();

        /// <summary>
        /// Returns the live list, not a copy, so callers can change the ignore set at runtime.
        /// </summary>
        public List<Collider> GetIgnoredColliders()
        {
            return _ignoredColliders;
        }
        
        public override void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void GroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport) { }
        public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) {}
        public override void DiscreteCollisionDetected(Collider hitCollider) { }
        
        public override bool CanCollideWith(Collider coll)
        {
            // An empty list lets everything collide without searching.
            if (_ignoredColliders.Count == 0)
                return true;

            // Linear search by equality; ignored colliders are rejected whatever their layer.
            if (_ignoredColliders.Contains(coll))
                return false;
            
            return true;
        }

    }
}
