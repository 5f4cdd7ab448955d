/*
 * Holds one YuKimMotorCharacterComposite and forwards each IYuKiMotorCharacter callback to it
 * unchanged, so the composite settles order, null handling and the CanCollideWith result. Every
 * callback is virtual: a subclass that overrides one replaces the forwarding for it unless it
 * calls base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// A motor character made of children: every motor callback goes to the children in the order
    /// they were added, and CanCollideWith is true only when all of them agree. A child that is a
    /// lifetime cycle joins this one's lifetime too.
    /// </summary>
    [Serializable]
    public abstract class YuKimBaseCharacter : TaltaLorLifetimeCycle, IYuKiMotorCharacter
    {
        private readonly YuKimMotorCharacterComposite _motorCharacters = new YuKimMotorCharacterComposite();

        /// <summary>
        /// A live read-only view of the composite's list, so it shows children added later.
        /// </summary>
        public IReadOnlyList<IYuKiMotorCharacter> MotorCharacterChildren => _motorCharacters.Children;

        /// <summary>
        /// A null child is not a lifetime cycle and the composite drops it, so it is ignored. A
        /// repeated child is still handed to LifetimeCycleChildrenAdd before the composite drops
        /// the duplicate.
        /// </summary>
        public void MotorCharacterChildrenAdd(IYuKiMotorCharacter child)
        {
            if (child is ITaltaLorLifetimeCycle lifetimeCycle)
            {
                LifetimeCycleChildrenAdd(lifetimeCycle);
            }

            _motorCharacters.Add(child);
        }

        public virtual void BeforeCharacterUpdate(float deltaTime) => _motorCharacters.BeforeCharacterUpdate(deltaTime);

        /// <summary>
        /// With no children this returns true.
        /// </summary>
        public virtual bool CanCollideWith(Collider coll) => _motorCharacters.CanCollideWith(coll);

        public virtual void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport) =>
            _motorCharacters.ProcessHitStabilityReport(hitCollider, hitNormal, hitPoint, atCharacterPosition,
                atCharacterRotation, ref hitStabilityReport);

        public virtual void GroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            ref HitStabilityReport hitStabilityReport) =>
            _motorCharacters.GroundHit(hitCollider, hitNormal, hitPoint, ref hitStabilityReport);

        public virtual void PostGroundingUpdate(float deltaTime) => _motorCharacters.PostGroundingUpdate(deltaTime);

        public virtual void AfterCharacterUpdate(float deltaTime) => _motorCharacters.AfterCharacterUpdate(deltaTime);

        /// <summary>
        /// Rotation and velocity pass by ref through the children in turn, so each child starts
        /// from the value the child before it left.
        /// </summary>
        public virtual void UpdateRotation(ref Quaternion currentRotation, float deltaTime) =>
            _motorCharacters.UpdateRotation(ref currentRotation, deltaTime);

        public virtual void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime) =>
            _motorCharacters.UpdateVelocity(ref currentVelocity, deltaTime);

        public virtual void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint,
            ref HitStabilityReport hitStabilityReport) =>
            _motorCharacters.MovementHit(hitCollider, hitNormal, hitPoint, ref hitStabilityReport);

        public virtual void DiscreteCollisionDetected(Collider hitCollider) =>
            _motorCharacters.DiscreteCollisionDetected(hitCollider);
    }
}
