/*
 * Base MonoBehaviour that registers itself with the YuKiMotor on the same GameObject as that
 * motor's character callback receiver. Every motor hook is an empty virtual, so a subclass
 * overrides only the ones it needs. CanCollideWith lets every collider through by default. A
 * subclass that overrides Awake has to call base, or Motor is never linked.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public abstract class YuKiCharacterBase : TaltaLorMonoBehaviour, IYuKiMotorCharacter, IYuKiMotorGetter
    {
        public YuKiMotor Motor { get; private set; }
        
        protected virtual void Awake()
        {
            // Needs a YuKiMotor on this GameObject.
            Motor = GetComponent<YuKiMotor>();
            Motor.CharacterMotor = this;
        }

        public virtual void UpdateRotation(ref Quaternion currentRotation, float deltaTime) { }

        public virtual void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime) { }

        public virtual void BeforeCharacterUpdate(float deltaTime) { }

        public virtual void PostGroundingUpdate(float deltaTime) { }

        public virtual void AfterCharacterUpdate(float deltaTime) { }

        /// <summary>
        /// Returning true filters out no collider.
        /// </summary>
        public virtual bool CanCollideWith(Collider coll)
        {
            return true;
        }

        public virtual void GroundHit(
            Collider hitCollider,
            Vector3 hitNormal,
            Vector3 hitPoint,
            ref HitStabilityReport hitStabilityReport){}

        public virtual void MovementHit(
            Collider hitCollider,
            Vector3 hitNormal,
            Vector3 hitPoint,
            ref HitStabilityReport hitStabilityReport){}

        public virtual void ProcessHitStabilityReport(
            Collider hitCollider,
            Vector3 hitNormal,
            Vector3 hitPoint,
            Vector3 atCharacterPosition,
            Quaternion atCharacterRotation,
            ref HitStabilityReport hitStabilityReport){}

        public virtual void DiscreteCollisionDetected(Collider hitCollider){}
    }
}
