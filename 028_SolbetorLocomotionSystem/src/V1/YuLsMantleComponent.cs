/*
 * Starts a mantle as a blocking animation sequence when the player pushes forward and jumps while
 * every allow-check passes. TryToMantle turns off the motor's collisions and grounding and plays
 * the clip for MantleParams.MantleType with root motion and IK. The sequence's end callback resets
 * the params and turns collisions and grounding back on. Root motion and IK are forwarded only
 * while a mantle type is set.
 */
using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    [Serializable]
    public class YuLsMantleComponent : YuLsBaseAnimatorComponent, IYuKimInputHandler
    {
        [TaltaLorInlineScriptableObject(false)]
        public YuLsMantleConfig mantleConfig;
        public YuLsMantleRootMotion rootMotion;
        public YuLsMantleIk ik;

        /// <summary>
        /// The root motion and IK children are added to this cycle. The checks below are combined
        /// by the AndExpression: no sequence playing, a standing stance, grounded, no attached
        /// rigidbody, and rootMotion.CanMantle.
        /// </summary>
        public override ITaltaLorAnimatorCycle Constructor(YuLsAnimatorCharacter owner)
        {
            // Setup Cycle
            ITaltaLorAnimatorCycle cycle = base.Constructor(owner);
            AnimatorChildrenAdd(rootMotion.Constructor(owner));
            AnimatorChildrenAdd(ik.Constructor(owner));

            // Mantle allowed
            IsMantleAllowed.Add(() => Owner.AnimSequencer.IsNotPlaying());
            IsMantleAllowed.Add(() => YuKimStanceMode.IsStanding(Owner.MotorCharacter.MotorModule.locomotion.StanceMode));
            IsMantleAllowed.Add(() => Owner.MotorCharacter.MotorModule.ground.IsGrounded);
            IsMantleAllowed.Add(() => !Owner.MotorCharacter.Motor.AttachedRigidbody);
            IsMantleAllowed.Add(rootMotion.CanMantle);

            // default return cycle
            return cycle;
        }

        public readonly IExpression<bool> IsMantleAllowed = new AndExpression(4);
        public YuLsMantleParams MantleParams { get; set; } = new YuLsMantleParams();

        /// <summary>
        /// Skipped while MantleType is None, which Reset restores when the sequence ends.
        /// </summary>
        public override void AnimatorIK(int layer)
        {
            if (MantleParams.MantleType == YuLsMantleType.None) return;
            base.AnimatorIK(layer);
        }

        public override void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot)
        {
            if (MantleParams.MantleType == YuLsMantleType.None) return;
            base.AnimatorMove(deltaPos, deltaRot);
        }

        public bool TryToMantle()
        {
            if (IsMantleAllowed.Invoke() == false) return false;
            // Init state
            Owner.MotorCharacter.Motor.BaseVelocity = Vector3.zero;
            Owner.ForceIsGrounded = false;
            // Lock motor forces and needed layers
            Owner.MotorCharacter.Motor.SetMotorCapsuleCollisionEnabled(false);
            Owner.MotorCharacter.Motor.SetMotorMovementCollisionEnabled(false);
            Owner.MotorCharacter.Motor.SetMotorGroundingEnabled(false);
            Owner.MotorCharacter.Motor.ForceUnGround();
            // Create sequence
            var sequence = new TaltaLorAnimSequence(() =>
            {
                MantleParams.Reset();
                Owner.MotorCharacter.Motor.SetMotorCapsuleCollisionEnabled(true);
                Owner.MotorCharacter.Motor.SetMotorMovementCollisionEnabled(true);
                Owner.MotorCharacter.Motor.SetMotorGroundingEnabled(true);
            });
            // The clip flags ask the sequencer to block input and motor and to use root motion and
            // IK, with a transition of 0.2 and a time offset of 0.1.
            sequence.Add(new TaltaLorAnimClip(YuLsMantleHelper.ResolveAnimClip(MantleParams.MantleType))
            {
                Transition = 0.2f,
                TimeOffset = 0.1f,
                ExternalInputBlocked = true,
                ExternalMotorBlocked = true,
                ExternalRootMotionEnabled = true,
                ExternalUseIK = true,
                Events = new()
                {
                    new()
                    {
                        // From here on, CalcAnimatorParameters reports locomotion even though
                        // grounding is still disabled.
                        NormalizedTime = 0.5f,
                        Callback = () =>
                        {
                            Owner.ForceIsGrounded = true;
                        }
                    },
                    new()
                    {
                        NormalizedTime = 0.9f,
                        Callback = () =>
                        {
                            // At 0.9 the animator cross-fades back to Locomotion over 0.1.
                            Owner.Animator.ExtCrossFade(YuLsAnimatorAnimStates.Locomotion, 0.1f);
                        }
                    }
                }
            });
            // Play
            Owner.AnimSequencer.Play(sequence);
            return true;
        }

        public override void OnInputHandler(ref YuKimMotorInputs cachedMotorInput, ref bool stopNextInputHandlers)
        {
            // Mantle special case
            if (Owner.MotorCharacter.MotorModule.input.CachedMotorInputStruct.CalcMoveInput.y > 0f &&
                cachedMotorInput.IsJump &&
                TryToMantle())
            {
                // A mantle needs forward move input (y > 0) and a jump press. A started mantle
                // consumes the jump, so later handlers do not also jump.
                cachedMotorInput.IsJump = false;
            }
        }
    }
}
