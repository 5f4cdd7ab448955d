/*
 * Serializable base for character features. Install stores the owning YuKiCharacter and registers
 * the module with it both for cycle callbacks and as a module. Every motor and cycle hook is an
 * empty virtual for subclasses to override. OnCharacterCycleModelChanged and
 * OnCharacterCycleWeaponChanged are non-virtual no-ops, so subclasses cannot override them.
 */
using System;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public abstract class YuKiCharacterModule : IYuKiCharacterModule, IYuKiMotorCharacter, IYuKiCharacterCycle
    {
        /// <summary>
        /// Null until Install runs; any hook that reads it depends on Install having been called.
        /// </summary>
        protected YuKiCharacter Owner;

        /// <summary>
        /// An override has to call base, or Owner stays null and the module is never registered.
        /// </summary>
        public virtual void Install(YuKiCharacter character)
        {
            Owner = character;
            character.CharacterCycleRegister(this);
            character.CharacterModuleRegister(this);
        }
        
        public virtual void Dispose() { }

        public virtual void UpdateRotation(ref Quaternion currentRotation, float deltaTime) { }

        public virtual void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime) { }

        public virtual void BeforeCharacterUpdate(float deltaTime) { }

        public virtual void PostGroundingUpdate(float deltaTime) { }

        public virtual void AfterCharacterUpdate(float deltaTime) { }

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
        
        public virtual void OnCharacterCycleConditionSetup(YuKiCharacter character) { }

        public virtual void OnCharacterCycleInitialized(YuKiCharacter character) { }

        public virtual void OnCharacterCycleReady(YuKiCharacter character) { }

        public virtual void OnCharacterCycleEnable(YuKiCharacter character) { }

        public virtual void OnCharacterCycleDisable(YuKiCharacter character) { }

        public virtual void OnCharacterCycleUpdate(YuKiCharacter character, float deltaTime) { }

        public virtual void OnCharacterCycleLateUpdate(YuKiCharacter character, float deltaTime) { }

        public virtual void OnCharacterCycleFixedUpdate(YuKiCharacter character, float deltaTime) { }
        
        /// <summary>
        /// Non-virtual, so subclasses cannot override it.
        /// </summary>
        public void OnCharacterCycleModelChanged(YuKiCharacter character) { }

        public void OnCharacterCycleWeaponChanged(YuKiCharacter character, YuKiWeaponType weaponType) { }
    }
}
