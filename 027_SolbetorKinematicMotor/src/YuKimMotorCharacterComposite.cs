/*
 * Keeps an ordered list of IYuKiMotorCharacter children and implements the same interface by
 * looping over them, so a character can hand all motor callbacks to one object. Values passed by
 * ref (rotation, velocity, hit stability report) are chained: each child gets what the child
 * before it left. Add must not be called from inside a callback, since a List changed during
 * foreach throws InvalidOperationException.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// The children of a motor character: each callback reaches them in add order; CanCollideWith
    /// is the AND of their answers (true with no children).
    /// </summary>
    public sealed class YuKimMotorCharacterComposite : IYuKiMotorCharacter
    {
        private readonly List<IYuKiMotorCharacter> _children = new List<IYuKiMotorCharacter>();

        public IReadOnlyList<IYuKiMotorCharacter> Children => _children;

        public void Add(IYuKiMotorCharacter child)
        {
            // Contains uses the child's equality, so adding the same object a second time does
            // nothing, and null is dropped.
            if (child != null && !_children.Contains(child))
            {
                _children.Add(child);
            }
        }

        public void BeforeCharacterUpdate(float deltaTime)
        {
            foreach (var child in _children) child.BeforeCharacterUpdate(deltaTime);
        }

        /// <summary>
        /// Stops at the first child that returns false, so later children are not asked about that
        /// collider.
        /// </summary>
        public bool CanCollideWith(Collider coll)
        {
            foreach (var child in _children)
            {
                if (!child.CanCollideWith(coll)) return false;
            }

            return true;
        }

        public void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
        {
            foreach (var child in _children)
                child.ProcessHitStabilityReport(hitCollider, hitNormal, hitPoint, atCharacterPosition, atCharacterRotation,
                    ref hitStabilityReport);
        }

        public void GroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
            foreach (var child in _children) child.GroundHit(hitCollider, hitNormal, hitPoint, ref hitStabilityReport);
        }

        public void PostGroundingUpdate(float deltaTime)
        {
            foreach (var child in _children) child.PostGroundingUpdate(deltaTime);
        }

        public void AfterCharacterUpdate(float deltaTime)
        {
            foreach (var child in _children) child.AfterCharacterUpdate(deltaTime);
        }

        public void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            // If the first child turns the rotation 10 degrees and the second turns that result 5
            // more, the caller gets 15. A child that overwrites the value instead discards the
            // earlier turns.
            foreach (var child in _children) child.UpdateRotation(ref currentRotation, deltaTime);
        }

        public void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            foreach (var child in _children) child.UpdateVelocity(ref currentVelocity, deltaTime);
        }

        public void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
            foreach (var child in _children) child.MovementHit(hitCollider, hitNormal, hitPoint, ref hitStabilityReport);
        }

        public void DiscreteCollisionDetected(Collider hitCollider)
        {
            foreach (var child in _children) child.DiscreteCollisionDetected(hitCollider);
        }
    }
}
