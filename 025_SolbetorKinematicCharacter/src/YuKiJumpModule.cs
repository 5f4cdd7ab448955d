using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public class YuKiJumpModule : YuKiCharacterModule
    {
        /// <summary>
        /// All added conditions must hold for a jump request to be accepted.
        /// </summary>
        public IExpression<bool> Condition = new AndExpression(4);
        private bool _jumpRequested;
        private bool _jumpConsumed;
        private bool _jumpedThisFrame;
        /// <summary>
        /// Starts at infinity so no jump counts as requested before any input arrives.
        /// </summary>
        private float _timeSinceJumpRequested = Mathf.Infinity;
        private float _timeSinceLastAbleToJump;
        private bool _doubleJumpConsumed;
        private bool _canWallJump;
        private Vector3 _wallJumpNormal;
        
        public override void OnCharacterCycleConditionSetup(YuKiCharacter character)
        {
            Condition.Add(new InlineFunction<bool>(() => Owner.MovementModule.Condition.Invoke()));
            Condition.Add(new InlineFunction<bool>(() => !Owner.CrouchModule.IsCrouching));
        }

        public void SetJumpInput(bool jumpDown)
        {
            // A refused or released input leaves an earlier pending request in place.
            if (!Condition.Invoke()) return;
            if (!Owner.Config.jumpIsEnabled) return;
            if (!jumpDown)
                return;

            // The request is kept for the pre-grounding grace time, so pressing jump just before
            // landing still jumps.
            _timeSinceJumpRequested = 0f;
            _jumpRequested = true;
        }

        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            // With jumping disabled, a request stays pending and the wall-jump flag is not reset.
            if (!Owner.Config.jumpIsEnabled) return;
            
            _jumpedThisFrame = false;
            _timeSinceJumpRequested += deltaTime;
            if (_jumpRequested)
            {
                // See if we actually are allowed to jump
                if (Owner.Config.allowDoubleJump &&
                    _jumpConsumed &&
                    !_doubleJumpConsumed &&
                    ((Owner.Config.allowJumpingWhenSliding
                        ? !Owner.Motor.GroundingStatus.FoundAnyGround
                        : !Owner.Motor.GroundingStatus.IsStableOnGround)))
                {
                    // A double jump is only possible after a first jump and while airborne, and
                    // only once until landing.
                    Owner.Motor.ForceUnGround();

                    // Add to the return velocity and reset jump state
                    currentVelocity += (Owner.Motor.CharacterUp * Owner.Config.jumpUpSpeed) -
                                       Vector3.Project(currentVelocity, Owner.Motor.CharacterUp);
                    _jumpRequested = false;
                    _doubleJumpConsumed = true;
                    _jumpedThisFrame = true;
                }

                // A wall jump skips the first-jump check; otherwise the first jump needs ground or
                // the post-grounding grace time.
                if (_canWallJump ||
                    (!_jumpConsumed &&
                     ((Owner.Config.allowJumpingWhenSliding
                          ? Owner.Motor.GroundingStatus.FoundAnyGround
                          : Owner.Motor.GroundingStatus.IsStableOnGround) ||
                      _timeSinceLastAbleToJump <= Owner.Config.jumpPostGroundingGraceTime)))
                {
                    // Calculate jump direction before ungrounding
                    Vector3 jumpDirection = Owner.Motor.CharacterUp;
                    if (_canWallJump)
                    {
                        // Adding up to the wall normal sends the jump away from the wall and
                        // upward.
                        jumpDirection = _wallJumpNormal + Owner.Motor.CharacterUp;
                    }
                    else if (Owner.Motor.GroundingStatus.FoundAnyGround && !Owner.Motor.GroundingStatus.IsStableOnGround)
                    {
                        // On unstable ground the jump follows the slope normal instead of straight
                        // up.
                        jumpDirection = Owner.Motor.GroundingStatus.GroundNormal;
                    }

                    // Makes the character skip ground probing/snapping on its next update. 
                    // If this line weren't here, the character would remain snapped to the ground when trying to jump. Try commenting this line out and see.
                    Owner.Motor.ForceUnGround();

                    // Add to the return velocity and reset jump state
                    currentVelocity += (jumpDirection * Owner.Config.jumpUpSpeed) - Vector3.Project(currentVelocity, Owner.Motor.CharacterUp);
                    // Adds forward momentum in the input direction on top of the jump.
                    currentVelocity += (Owner.MovementModule.MoveDirection * Owner.Config.jumpScalableForwardSpeed);
                    _jumpRequested = false;
                    _jumpConsumed = true;
                    _jumpedThisFrame = true;
                }
            }

            // Reset wall jump
            _canWallJump = false;
        }

        public override void AfterCharacterUpdate(float deltaTime)
        {
            if (!Owner.Config.jumpIsEnabled) return;

            // Handle jumping pre-ground grace period
            if (_jumpRequested && _timeSinceJumpRequested > Owner.Config.jumpPreGroundingGraceTime)
            {
                _jumpRequested = false;
            }

            if (Owner.Config.allowJumpingWhenSliding
                ? Owner.Motor.GroundingStatus.FoundAnyGround
                : Owner.Motor.GroundingStatus.IsStableOnGround)
            {
                // If we're on a ground surface, reset jumping values
                if (!_jumpedThisFrame)
                {
                    _doubleJumpConsumed = false;
                    _jumpConsumed = false;
                }
                // Reset every grounded update so the post-grounding grace timer counts from
                // leaving the ground.
                _timeSinceLastAbleToJump = 0f;
            }
            else
            {
                // Keep track of time since we were last able to jump (for grace period)
                _timeSinceLastAbleToJump += deltaTime;
            }
        }

        public override void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
            if (!Owner.Config.jumpIsEnabled) return;
            // We can wall jump only if we are not stable on ground and are moving against an obstruction
            if (Owner.Config.allowWallJump &&
                !Owner.Motor.GroundingStatus.IsStableOnGround &&
                !hitStabilityReport.IsStable)
            {
                _canWallJump = true;
                _wallJumpNormal = hitNormal;
            }
        }
    }
}
