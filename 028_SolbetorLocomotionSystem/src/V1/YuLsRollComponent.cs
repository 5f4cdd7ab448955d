/*
 * Plays a roll as a root-motion animation sequence when the player pushes forward and presses roll
 * while all allow-checks pass. While RollType is Roll, AnimatorMove applies the clip's motion,
 * adds curved extra gravity whenever the capsule overlaps nothing, and turns toward the cached
 * rotate direction. Clip events open an input window from 0.3 to 0.6; at 0.8 the roll exits early
 * if move input was held. The end callback sets RollType back to None.
 */
using System;
using UnityEngine;
using Atomic.Elements;
using Solbetor.Kinematic.Motor;
using Solbetor.Core;
using Solbetor.Common;

namespace Solbetor.Locomotion.System.V1
{
    [Serializable]
    public class YuLsRollComponent : YuLsBaseAnimatorComponent
    {
        // Params
        [SerializeField]
        private float _rollGravity = 10f;
        /// <summary>
        /// With the default linear curve, the extra gravity ramps from 0 to full over the first
        /// second without contact.
        /// </summary>
        [SerializeField]
        private AnimationCurve _rollCurve = AnimationCurve.Linear(0, 0f, 1, 1);
        /// <summary>
        /// Seconds spent overlapping nothing since the last contact or the start of the roll.
        /// </summary>
        private float _rollTime;
        /// <summary>
        /// Only whether the overlap query finds any collider is used.
        /// </summary>
        private readonly Collider[] _probedColliders = new Collider[8];
        /// <summary>
        /// The move input last seen while input was open; the cached input is cleared while the
        /// sequencer blocks it.
        /// </summary>
        private Vector3 _heldMoveDirection;
        public YuLsRollType RollType { get; set; }

        // Roll allowed
        public readonly IExpression<bool> IsRollAllowed = new AndExpression(4);

        /// <summary>
        /// The checks are combined by the AndExpression: no sequence playing, a standing stance,
        /// grounded, and no attached rigidbody.
        /// </summary>
        public override ITaltaLorAnimatorCycle Constructor(YuLsAnimatorCharacter owner)
        {
            // Setup cycle
            var cycle = base.Constructor(owner);
            // Subscribe roll allowed
            IsRollAllowed.Add(() => Owner.AnimSequencer.IsNotPlaying());
            IsRollAllowed.Add(() => YuKimStanceMode.IsStanding(Owner.MotorCharacter.MotorModule.locomotion.StanceMode));
            IsRollAllowed.Add(() => Owner.MotorCharacter.MotorModule.ground.IsGrounded);
            IsRollAllowed.Add(() => !Owner.MotorCharacter.Motor.AttachedRigidbody);
            // default
            return cycle;
        }

        /// <summary>
        /// Uses Time.deltaTime, since no delta is passed in, and writes the final pose straight to
        /// the transform.
        /// </summary>
        public override void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot)
        {
            if (RollType == YuLsRollType.None) return;
            base.AnimatorMove(deltaPos, deltaRot);
            // Setup
            var motor = Owner.MotorCharacter.Motor;
            var deltaTime = Time.deltaTime;
            var finalPosition = motor.TransientPosition + deltaPos;
            var finalRotation = deltaRot * motor.TransientRotation;
            // When in air
            if (motor.CharacterOverlap(motor.TransientPosition, motor.TransientRotation, _probedColliders, motor.ColliderLayers, QueryTriggerInteraction.Ignore) == 0)
            {
                // Apply additional gravity curve on falling
                _rollTime += deltaTime;
                // Example with the default curve and gravity 10: after 0.5 s in the air, curveTime
                // is 0.5, so the drop is 10 × 0.5 × deltaTime, which is 0.1 units at deltaTime
                // 0.02.
                var curveTime = _rollTime / _rollCurve.keys[^1].time;
                curveTime = Mathf.Clamp01(curveTime);
                var curvedGravity = new Vector3(0f, -_rollGravity * _rollCurve.Evaluate(curveTime), 0f) * deltaTime;
                // add gravity to final position
                finalPosition += curvedGravity;
            }
            else
            {
                // Reset roll time for every fall as we come in contact with ground
                _rollTime = 0f;
            }
            // Turns toward the cached RotateDirection at rate 20, so the roll can be steered.
            finalRotation = Owner.MotorCharacter.Motor.Helper.AnimatorRotateToDirection(finalRotation, Owner.MotorCharacter.MotorModule.input.CachedMotorInputStruct.RotateDirection, 20f, deltaTime);
            // apply
            motor.SetTransformPositionAndRotation(finalPosition, finalRotation);
        }

        /// <summary>
        /// Returns false with no side effects if any check fails. Otherwise it zeroes velocity,
        /// clears the forced ground flag and resets the air timer before playing.
        /// </summary>
        public bool TryToRoll()
        {
            if (IsRollAllowed.Invoke() == false) return false;
            // Init state
            Owner.MotorCharacter.Motor.BaseVelocity = Vector3.zero;
            Owner.ForceIsGrounded = false;
            // Set params
            _rollTime = 0f;
            // Roll 
            RollType = YuLsRollType.Roll;
            // Setting RollType back to None also stops AnimatorMove from applying roll motion.
            var sequence = new TaltaLorAnimSequence(() =>
            {
                RollType = YuLsRollType.None;
            });
            // Roll action
            sequence.Add(new TaltaLorAnimClip(YuLsAnimatorAnimStates.RollAction)
            {
                Transition = 0.2f,
                TimeOffset = 0.1f,
                ExternalInputBlocked = true,
                ExternalMotorBlocked = true,
                ExternalRootMotionEnabled = true,
                ExternalUseIK = true,
                Events = new()
                {
                    // unblock input
                    new()
                    {
                        // The 0.3 to 0.6 window lets OnInputHandler record the held move direction
                        // that the 0.8 exit reads.
                        NormalizedTime = 0.3f,
                        Callback = () =>
                        {
                            Owner.AnimSequencer.InputBlocked = false;
                        }
                    },
                    // block input
                    new()
                    {
                        NormalizedTime = 0.6f,
                        Callback = () =>
                        {
                            Owner.AnimSequencer.InputBlocked = true;
                        }
                    },
                    // exit
                    new()
                    {
                        NormalizedTime = 0.8f,
                        Callback = () =>
                        {
                            // Normalizing leaves a near-zero vector at zero, so with no held input
                            // the clip plays to its end. Otherwise it cross-fades to Locomotion if
                            // grounded or to Falling if in the air, and marks the clip exited.
                            var moveDir = _heldMoveDirection;
                            moveDir = moveDir.normalized;
                            if (moveDir.magnitude > 0f)
                            {
                                if (Owner.MotorCharacter.MotorModule.ground.IsGrounded)
                                    Owner.Animator.ExtCrossFade(YuLsAnimatorAnimStates.Locomotion, 0.2f);
                                if (Owner.MotorCharacter.MotorModule.ground.IsAir)
                                    Owner.Animator.ExtCrossFade(YuLsAnimatorAnimStates.Falling, 0.2f);
                                Owner.AnimSequencer.ClipExit = true;
                            }
                        }
                    },
                }
            });
            // Play
            Owner.AnimSequencer.Play(sequence);
            return true;
        }

        public override void OnInputHandler(ref YuKimMotorInputs cachedMotorInput, ref bool stopNextInputHandlers)
        {
            // Recorded on every call, whether or not a roll starts.
            _heldMoveDirection = cachedMotorInput.MoveDirection;
            if (Owner.MotorCharacter.MotorModule.input.CachedMotorInputStruct.CalcMoveInput.y > 0f &&
                cachedMotorInput.IsRoll &&
                TryToRoll())
            {
                // A roll needs forward move input (y > 0) and a roll press. A started roll
                // consumes the press, so later handlers do not see it.
                cachedMotorInput.IsRoll = false;
            }
        }
    }
}
