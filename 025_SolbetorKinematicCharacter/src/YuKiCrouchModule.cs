/*
 * Crouch state for a character. A press shrinks the motor capsule to the model's crouch height
 * right away, while standing up waits for AfterCharacterUpdate, which tries the full-height
 * capsule and keeps it only if nothing overlaps it. _shouldBeCrouching holds the player's wish and
 * _isCrouching the actual state; they differ while a release waits for headroom. Each change sets
 * Owner.Config.locomotionState and raises OnCrouch or OnUncrouch.
 */
using System;
using Atomic.Elements;
using UnityEngine;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public class YuKiCrouchModule : YuKiCharacterModule
    {
        /// <summary>
        /// Gates crouch presses. Its terms are added in OnCharacterCycleConditionSetup.
        /// </summary>
        public Atomic.Elements.IExpression<bool> Condition = new AndExpression(4);

        public event Action OnCrouch;
        public event Action OnUncrouch;
        
        public bool IsCrouching => _isCrouching;
        
        /// <summary>
        /// Buffer for the standing overlap probe; only the hit count is used.
        /// </summary>
        private readonly Collider[] _probedColliders = new Collider[8];
        
        private bool _shouldBeCrouching = false;
        private bool _isCrouching = false;

        public override void OnCharacterCycleConditionSetup(YuKiCharacter character)
        {
            // The lambdas read Owner each time Condition is invoked. The third term uses Unity
            // object truthiness, so a crouch needs a current model config, which both capsule
            // methods dereference.
            Condition.Add(new InlineFunction<bool>(() => Owner.MovementModule.Condition.Invoke()));
            Condition.Add(new InlineFunction<bool>(() => Owner.GravityModule.IsGrounded));
            Condition.Add(new InlineFunction<bool>(() => Owner.ModelModule.ViewModel.CurrentModelConfig));
        }

        public void SetCrouchInput(bool crouchDown, bool crouchUp)
        {
            // While the condition fails, presses are dropped; a release still clears the wish to
            // crouch.
            if (!Condition.Invoke())
            {
                if (crouchUp)
                    _shouldBeCrouching = false;
                return;
            }
            
            // With crouching disabled, presses and releases are both ignored.
            if (!Owner.Config.crouchIsEnabled)
            {
                return;
            }

            if (crouchDown)
            {
                _shouldBeCrouching = true;

                // Pressing again while already crouched only renews the wish.
                if (!_isCrouching)
                {
                    _isCrouching = true;
                    SetCapsuleCrouched();
                    
                    Owner.Config.locomotionState = YuKiLocomotionState.Crouch;

                    OnCrouch?.Invoke();
                }
            }
            else if (crouchUp)
            {
                // A release only clears the wish; standing up happens in AfterCharacterUpdate.
                _shouldBeCrouching = false;
            }
        }
        
        private void SetCapsuleCrouched()
        {
            Owner.Motor.SetCapsuleDimensions(
                Owner.ModelModule.ViewModel.CurrentModelConfig.ModelConfigSo.colliderCapsuleRadius,
                Owner.ModelModule.ViewModel.CurrentModelConfig.ModelConfigSo.colliderCapsuleCrouchHeight);
            
            // Recentres the target body at half the capsule height; for example, crouch height 1.5
            // gives y 0.75.
            Owner.VirtualTargetBody.localPosition = new Vector3(0f, Owner.Motor.Capsule.height / 2f, 0f);
        }
        
        private void SetCapsuleUnCrouched()
        {
            Owner.Motor.SetCapsuleDimensions(
                Owner.ModelModule.ViewModel.CurrentModelConfig.ModelConfigSo.colliderCapsuleRadius,
                Owner.ModelModule.ViewModel.CurrentModelConfig.ModelConfigSo.colliderCapsuleHeight);
            
            Owner.VirtualTargetBody.localPosition = new Vector3(0f, Owner.Motor.Capsule.height / 2f, 0f);
        }

        /// <summary>
        /// Runs after the motor's update, so the overlap probe uses the motor's transient pose.
        /// </summary>
        public override void AfterCharacterUpdate(float deltaTime)
        {
            if (!Owner.Config.crouchIsEnabled)
            {
                return;
            }
            
            if (_isCrouching && !_shouldBeCrouching)
            {
                SetCapsuleUnCrouched();

                // Tests the full-height capsule that was just applied.
                var hasOverlaps = Owner.Motor.CharacterOverlap(
                    Owner.Motor.TransientPosition,
                    Owner.Motor.TransientRotation,
                    _probedColliders,
                    Owner.Motor.ColliderLayers,
                    QueryTriggerInteraction.Ignore) > 0;
                
                if (hasOverlaps)
                {
                    // Blocked: the crouch shape goes back on, and since the wish stays false the
                    // attempt repeats every update until there is room.
                    SetCapsuleCrouched();
                }
                else
                {
                    _isCrouching = false;
                    
                    Owner.Config.locomotionState = YuKiLocomotionState.Stand;

                    OnUncrouch?.Invoke();
                }
            }
        }
    }
}
