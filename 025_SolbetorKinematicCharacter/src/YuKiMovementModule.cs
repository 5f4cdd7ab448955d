/*
 * Turns a world move direction into a locomotion state, local input axes and per-step velocity.
 * SetMoveDirection stores the direction, zeroing it when Condition fails, writes Idle, Walk, Run
 * or Sprint to the config and computes normalized local input for the animator.
 * OnCharacterCycleUpdate picks the speed for that state from the current model config.
 * UpdateVelocity then steers toward it, smoothing on stable ground or adding capped acceleration,
 * gravity and drag in the air.
 */
using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public class YuKiMovementModule : YuKiCharacterModule
    {
        /// <summary>
        /// Other modules add terms during condition setup; the jump module also requires this to
        /// hold.
        /// </summary>
        public IExpression<bool> Condition = new AndExpression(4); // true : 이동 가능, false : 이동 불가능
        
        private Vector3 _moveDirection;
        private Vector2 _inputDirection;
        
        public Vector3 MoveDirection => _moveDirection;
        public Vector2 InputDirection => _inputDirection;
        
        /// <summary>
        /// Determined uses the config state as is; any other value replaces non-idle states.
        /// </summary>
        public YuKiLocomotionMovementStateOverride LocomotionMovementStateOverride { get; set; } = YuKiLocomotionMovementStateOverride.Determined;
        public YuKiLocomotionMovementState LocomotionMovementState
        {
            get
            {
                var preState = Owner.Config.locomotionMovementState;
                if (LocomotionMovementStateOverride == YuKiLocomotionMovementStateOverride.Determined)
                {
                    return preState;
                }

                // Idle is never overridden, so a forced state cannot animate a standing character;
                // the override value is cast directly to a movement state.
                return preState == YuKiLocomotionMovementState.Idle
                    ? preState
                    : (YuKiLocomotionMovementState)LocomotionMovementStateOverride;
            }
        }

        public float MoveSpeed
        {
            get => Owner.Config.maxStableMoveSpeed;
            set
            {
                // Setting the ground speed also sets the air speed cap to the same value.
                Owner.Config.maxStableMoveSpeed = value;
                Owner.Config.maxAirMoveSpeed = Owner.Config.maxStableMoveSpeed;
            }
        }

        public override void OnCharacterCycleConditionSetup(YuKiCharacter character)
        {
            // Movement is refused while the animator is disabled or no dispatcher exists.
            Condition.Add(Owner.AnimatorModule.IsAnimatorEnabled);
        }

        public void SetMoveDirection(Vector3 moveDirection, bool isSprintDown = false, bool isWalkDown = false)
        {
            _moveDirection = moveDirection;

            // A refused move becomes zero, which leads to Idle below.
            if (!Condition.Invoke())
            {
                _moveDirection = Vector3.zero;
            }
            
            if (_moveDirection != Vector3.zero)
            {
                // Sprint wins over walk when both are held.
                if (isSprintDown)
                {
                    Owner.Config.locomotionMovementState = YuKiLocomotionMovementState.Sprint;
                }
                else if (isWalkDown)
                {
                    Owner.Config.locomotionMovementState = YuKiLocomotionMovementState.Walk;
                }
                else
                {
                    Owner.Config.locomotionMovementState = YuKiLocomotionMovementState.Run;
                }
            }
            else
            {
                Owner.Config.locomotionMovementState = YuKiLocomotionMovementState.Idle;
            }
            
            // Local x and z become the input axes: with identity rotation, (1,0,1) gives
            // (0.707,0.707). Zero input stays zero.
            var localDir = this.Owner.transform.InverseTransformDirection(_moveDirection);
            _inputDirection = new Vector2(localDir.x, localDir.z).normalized;
        }

        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            if (Owner.Motor.GroundingStatus.IsStableOnGround)
            {
                // The speed is kept while the direction is bent along the slope.
                var currentVelocityMagnitude = currentVelocity.magnitude;

                var groundNormal = Owner.Motor.GroundingStatus.GroundNormal;

                // Reorient velocity on slope
                currentVelocity = Owner.Motor.GetDirectionTangentToSurface(currentVelocity, groundNormal) * currentVelocityMagnitude;

                // Calculate target velocity
                var inputRight = Vector3.Cross(_moveDirection, Owner.Motor.CharacterUp);
                // The double cross product gives a direction on the ground plane, scaled by input
                // length so a partial stick gives partial speed.
                var reorientedInput = Vector3.Cross(groundNormal, inputRight).normalized * _moveDirection.magnitude;
                // The Lerp below uses 1 - exp(-sharpness*dt): sharpness 15 at dt 0.02 moves about
                // 26% of the way each step.
                var targetMovementVelocity = reorientedInput * MoveSpeed;

                // Smooth movement Velocity
                currentVelocity = Vector3.Lerp(currentVelocity, targetMovementVelocity, 1f - Mathf.Exp(-Owner.Config.stableMovementSharpness * deltaTime));
            }
            else // Air movement
            {
                // Without input there is no air acceleration, but gravity and drag still apply.
                if (_moveDirection.sqrMagnitude > 0f)
                {
                    var addedVelocity = _moveDirection * Owner.Config.airAccelerationSpeed * deltaTime;
                    var currentVelocityOnInputsPlane = Vector3.ProjectOnPlane(currentVelocity, Owner.Motor.CharacterUp);

                    // Limit air velocity from inputs
                    if (currentVelocityOnInputsPlane.magnitude < Owner.Config.maxAirMoveSpeed)
                    {
                        // Below the cap, the result is clamped: cap 10, current 9 forward, added 2
                        // forward gives 10, so only 1 is added.
                        var newTotal = Vector3.ClampMagnitude(currentVelocityOnInputsPlane + addedVelocity, Owner.Config.maxAirMoveSpeed);
                        addedVelocity = newTotal - currentVelocityOnInputsPlane;
                    }
                    else
                    {
                        // At or above the cap, only the part of the input along the current
                        // horizontal velocity is removed, so steering works without gaining speed.
                        if (Vector3.Dot(currentVelocityOnInputsPlane, addedVelocity) > 0f)
                        {
                            addedVelocity = Vector3.ProjectOnPlane(addedVelocity, currentVelocityOnInputsPlane.normalized);
                        }
                    }

                    if (Owner.Motor.GroundingStatus.FoundAnyGround)
                    {
                        // On unstable ground, the part pushing into the slope's horizontal normal
                        // is removed so air input cannot climb it.
                        if (Vector3.Dot(currentVelocity + addedVelocity, addedVelocity) > 0f)
                        {
                            var perpenticularObstructionNormal = Vector3.Cross(Vector3.Cross(Owner.Motor.CharacterUp, Owner.Motor.GroundingStatus.GroundNormal), Owner.Motor.CharacterUp).normalized;
                            addedVelocity = Vector3.ProjectOnPlane(addedVelocity, perpenticularObstructionNormal);
                        }
                    }

                    currentVelocity += addedVelocity;
                }

                // Gravity is applied only in the air branch.
                Owner.GravityModule.ApplyGravity(ref currentVelocity, deltaTime);
                // Drag 0.1 at dt 0.02 divides velocity by 1.002.
                currentVelocity *= (1f / (1f + (Owner.Config.velocityDrag * deltaTime)));
            }
        }
        
        public override void OnCharacterCycleUpdate(YuKiCharacter character, float deltaTime)
        {
            // Crouching uses the crouch walk speed regardless of movement state.
            var modelConfigSo = Owner.ModelModule.ViewModel.CurrentModelConfig.ModelConfigSo;
            if (Owner.Config.locomotionState == YuKiLocomotionState.Crouch)
            {
                MoveSpeed = modelConfigSo.speedWalkCrouch;
                return;
            }

            // Idle keeps the previous speed.
            MoveSpeed = LocomotionMovementState switch
            {
                YuKiLocomotionMovementState.Run => modelConfigSo.speedRun,
                YuKiLocomotionMovementState.Walk => modelConfigSo.speedWalk,
                YuKiLocomotionMovementState.Sprint => modelConfigSo.speedSprint,
                _ => MoveSpeed
            };
        }
    }
}
