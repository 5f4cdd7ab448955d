/*
 * Writes locomotion parameters into the Animator reached through a
 * TaltaLorAnimatorDispatcherCommon, as extension methods, so callers write
 * dispatcher.ExtAnimSetIsGrounded(true) and the like. Each parameter name is hashed once into a
 * static field. Every setter does the same two steps: it skips when the Animator has no runtime
 * controller, and otherwise sets the bool or float by hash. There is one setter per parameter, so
 * adding a parameter means adding a hash field and a matching setter.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    public static class TaltaLorAnimLocomotionExtensions
    {
        /// <summary>
        /// Hashes are computed once when the type initializes. Each string must match the parameter
        /// name in the controller exactly, including case, or the set finds no parameter.
        /// </summary>
        private static readonly int _isGrounded = Animator.StringToHash("IsGrounded");
        private static readonly int _directionState = Animator.StringToHash("DirectionState");
        private static readonly int _locomotionState = Animator.StringToHash("LocomotionState");
        private static readonly int _locomotionMovementState = Animator.StringToHash("LocomotionMovementState");
        private static readonly int _inputPosLeftRight = Animator.StringToHash("InputPosLeftRight");
        private static readonly int _inputPosForwardBackward = Animator.StringToHash("InputPosForwardBackward");

        public static void ExtAnimSetIsGrounded(this TaltaLorAnimatorDispatcherCommon dispatcher, bool value)
        {
            // With no controller assigned the value is dropped, not queued, so it must be sent
            // again once a controller exists.
            if (!dispatcher.GetAnimator().runtimeAnimatorController) return;
            dispatcher.GetAnimator().SetBool(_isGrounded, value);
        }

        public static void ExtAnimSetDirectionState(this TaltaLorAnimatorDispatcherCommon dispatcher, float value)
        {
            if (!dispatcher.GetAnimator().runtimeAnimatorController) return;
            dispatcher.GetAnimator().SetFloat(_directionState, value);
        }

        public static void ExtAnimSetLocomotionState(this TaltaLorAnimatorDispatcherCommon dispatcher, float value)
        {
            if (!dispatcher.GetAnimator().runtimeAnimatorController) return;
            dispatcher.GetAnimator().SetFloat(_locomotionState, value);
        }

        public static void ExtAnimSetLocomotionMovementState(this TaltaLorAnimatorDispatcherCommon dispatcher, float value)
        {
            if (!dispatcher.GetAnimator().runtimeAnimatorController) return;
            dispatcher.GetAnimator().SetFloat(_locomotionMovementState, value);
        }
        
        public static void ExtAnimSetInputPosLeftRight(this TaltaLorAnimatorDispatcherCommon dispatcher, float value)
        {
            if (!dispatcher.GetAnimator().runtimeAnimatorController) return;
            dispatcher.GetAnimator().SetFloat(_inputPosLeftRight, value);
        }

        public static void ExtAnimSetInputPosForwardBackward(this TaltaLorAnimatorDispatcherCommon dispatcher, float value)
        {
            if (!dispatcher.GetAnimator().runtimeAnimatorController) return;
            dispatcher.GetAnimator().SetFloat(_inputPosForwardBackward, value);
        }
    }
}
