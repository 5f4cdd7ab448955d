/*
 * Stores gravity in the owner's config and adds it to velocity on request. It keeps a grounded
 * flag that changes only when the motor's stable-ground status differs between the previous and
 * current grounding.
 */
using System;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public class YuKiGravityModule : YuKiCharacterModule
    {
        /// <summary>
        /// Starts true and changes only on grounding transitions, never while the status stays the
        /// same.
        /// </summary>
        public bool IsGrounded { get; set; } = true;
        
        public Vector3 Gravity
        {
            get => Owner.Config.gravity;
            set => Owner.Config.gravity = value;
        }

        public override void Install(YuKiCharacter character)
        {
            base.Install(character);
            // Syncs the flag with the motor at install; deltaTime is unused.
            PostGroundingUpdate(0f);
        }

        public void SetGravity(Vector3 g)
        {
            Owner.Config.gravity = g;
        }

        public void ApplyGravity(ref Vector3 currentVelocity, float deltaTime)
        {
            // Gravity (0,-30,0) at dt 0.02 adds (0,-0.6,0).
            currentVelocity += Owner.Config.gravity * deltaTime;
        }

        public Vector3 GetGravityDirection()
        {
            return Owner.Config.gravity.normalized;
        }

        public override void PostGroundingUpdate(float deltaTime)
        {
            // Edge check: landing sets true, leaving stable ground sets false, and no change keeps
            // the flag.
            if(Owner.Motor.GroundingStatus.IsStableOnGround && !Owner.Motor.LastGroundingStatus.IsStableOnGround)
            {
                IsGrounded = true;
            }
            else if(!Owner.Motor.GroundingStatus.IsStableOnGround && Owner.Motor.LastGroundingStatus.IsStableOnGround)
            {
                IsGrounded = false;
            }
        }
    }
}
