/*
 * Maps the climb state and hang type held in YuLsClimbParams to one of the animator states below,
 * and plays it either as a one-clip sequence with optional timed callbacks or as a direct Animator
 * cross-fade. AnimClipResolver is the shared step: it resolves the state and attaches the
 * transition time, and both PlaySequencer and CrossFade build on it. CalcMoveClimbState turns
 * stick input and a jump flag into the climb state to request. Every state lives on the base
 * layer, and each movement has a free-hang and a braced-hang variant.
 */
using System;
using Solbetor.Core;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsClimbAnimHelper
    {
        /// <summary>
        /// Each state is built from its animator state name and layer. The name must match a state
        /// on the base layer of the animator controller, or the cross-fade will find nothing to
        /// play.
        /// </summary>
        public static TaltaLorAnimState LedgeFreeIdle = new("LedgeFreeIdle", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeShimmyLeft = new("LedgeFreeShimmyLeft", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeShimmyRight = new("LedgeFreeShimmyRight", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeShimmyUp = new("LedgeFreeShimmyUp", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeShimmyDown = new("LedgeFreeShimmyDown", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeJumpLeft = new("LedgeFreeJumpLeft", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeJumpRight = new("LedgeFreeJumpRight", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeJumpUp = new("LedgeFreeJumpUp", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeJumpDown = new("LedgeFreeJumpDown", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedExitAsClimbUp = new("LedgeBracedExitAsClimbUp", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedEnterAsClimbDrop = new("LedgeBracedEnterAsClimbDrop", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedIdle = new("LedgeBracedIdle", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedShimmyLeft = new("LedgeBracedShimmyLeft", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedShimmyRight = new("LedgeBracedShimmyRight", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedShimmyUp = new("LedgeBracedShimmyUp", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedShimmyDown = new("LedgeBracedShimmyDown", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedJumpLeft = new("LedgeBracedJumpLeft", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedJumpRight = new("LedgeBracedJumpRight", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedJumpUp = new("LedgeBracedJumpUp", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeBracedJumpDown = new("LedgeBracedJumpDown", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeExitAsClimbUp = new("LedgeFreeExitAsClimbUp", YuLsAnimatorLayers.BaseLayer);
        public static TaltaLorAnimState LedgeFreeEnterAsClimbDrop = new("LedgeFreeEnterAsClimbDrop", YuLsAnimatorLayers.BaseLayer);

        /// <summary>
        /// Picks the braced variant when the hang type is braced and the free variant otherwise.
        /// The result therefore depends on UpdateHangType having run before this is called.
        /// </summary>
        public static TaltaLorAnimState AnimStateResolver(YuLsClimbParams p)
        {
            var isBraced = p.IsBracedHang;

            switch (p.CurrentState)
            {
                // Entering from a fall has no clip of its own and lands straight in the idle hang
                // pose.
                case YuLsClimbState.EnterAsFalling:
                case YuLsClimbState.Idle:
                    return isBraced ? LedgeBracedIdle : LedgeFreeIdle;

                case YuLsClimbState.ShimmyLeft:
                    return isBraced ? LedgeBracedShimmyLeft : LedgeFreeShimmyLeft;

                case YuLsClimbState.ShimmyRight:
                    return isBraced ? LedgeBracedShimmyRight : LedgeFreeShimmyRight;

                case YuLsClimbState.ShimmyUp:
                    return isBraced ? LedgeBracedShimmyUp : LedgeFreeShimmyUp;

                case YuLsClimbState.ShimmyDown:
                    return isBraced ? LedgeBracedShimmyDown : LedgeFreeShimmyDown;

                case YuLsClimbState.JumpLeft:
                    return isBraced ? LedgeBracedJumpLeft : LedgeFreeJumpLeft;

                case YuLsClimbState.JumpRight:
                    return isBraced ? LedgeBracedJumpRight : LedgeFreeJumpRight;

                case YuLsClimbState.JumpUp:
                    return isBraced ? LedgeBracedJumpUp : LedgeFreeJumpUp;

                case YuLsClimbState.JumpDown:
                    return isBraced ? LedgeBracedJumpDown : LedgeFreeJumpDown;

                case YuLsClimbState.EnterAsDrop:
                    return isBraced ? LedgeBracedEnterAsClimbDrop : LedgeFreeEnterAsClimbDrop;

                case YuLsClimbState.ExitToClimbUp:
                    return isBraced ? LedgeBracedExitAsClimbUp : LedgeFreeExitAsClimbUp;

                // Any other state, such as ExitToFalling or None, has no climb clip. The call logs
                // a warning and returns the Null state, which callers still pass on to the
                // animator or sequencer.
                default:
                    UnityEngine.Debug.LogWarning($"AnimStateResolver -> {p.CurrentState}");
                    return YuLsAnimatorAnimStates.Null;
            }
        }

        /// <summary>
        /// Vertical input wins over horizontal, and positive wins over negative. For example, (0.5,
        /// 0.2) with isJump gives JumpUp, and (-1, 0) without it gives ShimmyLeft. A zero vector
        /// gives None in both modes.
        /// </summary>
        public static YuLsClimbState CalcMoveClimbState(UnityEngine.Vector2 moveInput, bool isJump)
        {
            if (isJump)
            {
                if (moveInput.y > 0) return YuLsClimbState.JumpUp;
                if (moveInput.y < 0) return YuLsClimbState.JumpDown;
                if (moveInput.x < 0) return YuLsClimbState.JumpLeft;
                if (moveInput.x > 0) return YuLsClimbState.JumpRight;
                return YuLsClimbState.None;
            }

            if (moveInput.y > 0) return YuLsClimbState.ShimmyUp;
            if (moveInput.y < 0) return YuLsClimbState.ShimmyDown;
            if (moveInput.x < 0) return YuLsClimbState.ShimmyLeft;
            if (moveInput.x > 0) return YuLsClimbState.ShimmyRight;
            return YuLsClimbState.None;
        }

        /// <summary>
        /// Only Idle blends in, over 0.1 of normalized transition; every other climb clip snaps in
        /// at 0. The clip is always marked as blocking external input.
        /// </summary>
        private static TaltaLorAnimClip AnimClipResolver(YuLsClimbParams p)
        {
            var state = AnimStateResolver(p);
            var transition = p.CurrentState == YuLsClimbState.Idle ? 0.1f : 0.0f;
            return new TaltaLorAnimClip(state)
            {
                Transition = transition,
                ExternalInputBlocked = true
            };
        }

        /// <summary>
        /// Builds a sequence holding this single clip, with finishAction run when the sequence
        /// completes. The optional callbacks fire at normalized times 0.5 and 0.95 of the clip; a
        /// null callback adds no event.
        /// </summary>
        public static void PlaySequencer(TaltaLorAnimSequencer sequencer, YuLsClimbParams p, Action finishAction, Action forceGroundAction = null, Action crossFadeAction = null)
        {
            var animSequence = new TaltaLorAnimSequence(finishAction);
            var animClip = AnimClipResolver(p);
            if (forceGroundAction != null)
            {
                animClip.Events.Add(new TaltaLorAnimEvent() { NormalizedTime = 0.5f, Callback = forceGroundAction });
            }

            if (crossFadeAction != null)
            {
                animClip.Events.Add(new TaltaLorAnimEvent() { NormalizedTime = 0.95f, Callback = crossFadeAction });
            }

            animSequence.Add(animClip);
            sequencer.Play(animSequence);
        }

        /// <summary>
        /// Leaves climbing animation by cross-fading the shared Locomotion state; transition and
        /// timeOffset default to an instant switch from the start of the clip.
        /// </summary>
        public static void CrossFadeLocomotion(UnityEngine.Animator animator, float transition = 0.0f, float timeOffset = 0f)
        {
            InternalCrossFade(animator, YuLsAnimatorAnimStates.Locomotion, transition, timeOffset);
        }

        private static void InternalCrossFade(UnityEngine.Animator animator, TaltaLorAnimState animState, float transition = 0.0f, float timeOffset = 0f)
        {
            UnityEngine.Debug.Log($"InternalCrossFade -> {animState.Name}, {transition}, {timeOffset}");
            // Animator.CrossFade reads the transition and offset as fractions of the clip length,
            // not as seconds.
            animator.CrossFade(animState.Hash, transition, animState.Layer, timeOffset);
        }

        /// <summary>
        /// Goes straight to the animator, skipping the sequencer, so no events or finish callback
        /// are attached. This is used where the state must hold and loop, as in idle.
        /// </summary>
        public static void CrossFade(UnityEngine.Animator animator, YuLsClimbParams p)
        {
            var animClip = AnimClipResolver(p);
            InternalCrossFade(animator, animClip.State, animClip.Transition, animClip.TimeOffset);
        }
    }
}
