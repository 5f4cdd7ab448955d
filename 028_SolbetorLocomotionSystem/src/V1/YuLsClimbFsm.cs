/*
 * Runs the ledge-climb state machine: a fixed list of state objects shares one YuLsClimbComponent
 * context, and YuLsClimbFsm ticks whichever one is current. Each input pass first lets any
 * registered state claim control, then ticks the current state, then asks it whether it wants to
 * move on and looks up the next state by its Type. SwitchState gates every change through
 * Params.CanChangeState and writes the new type into Params before OnEnter. That order matters
 * because the animation helpers resolve clips from Params.CurrentState. Movement states play one
 * clip and return to Idle, while exit states hand control back through the component's ExitState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Plays the climb-up-onto-ledge clip, then leaves climbing; it never chooses a next climb
    /// state itself.
    /// </summary>
    public class YuLsClimbExitToClimbUpState : IYuLsClimbState
    {
        public YuLsClimbState Type => YuLsClimbState.ExitToClimbUp;
        private readonly YuLsClimbComponent _ctx;

        public YuLsClimbExitToClimbUpState(YuLsClimbComponent ctx)
        {
            _ctx = ctx;
        }

        public bool OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers) => false;

        public void OnEnter()
        {
            // Jumping stays blocked for twice as long as other input, which keeps a held jump from
            // firing right after the climb-up ends.
            _ctx.SetJumpBlockTimer(2f);
            _ctx.SetInputBlockTimer(1f);
            // Halfway through the clip the owner is forced grounded, and at 95% the animator is
            // already blending to locomotion. The clip's end then snaps the motor and exits.
            YuLsClimbAnimHelper.PlaySequencer(
                sequencer: _ctx.AnimSequencer,
                p: _ctx.Params,
                finishAction: () =>
                {
                    // The snap runs before ExitState, so the motor is placed on top of the ledge
                    // while the climb params still describe the hang.
                    YuLsClimbExitToClimbUpHelper.SnapAfterExitAsClimbUp(_ctx.Motor, _ctx.Config, _ctx.Params);
                    _ctx.ExitState();
                },
                forceGroundAction: () => { _ctx.Owner.ForceIsGrounded = true; },
                crossFadeAction: () => { YuLsClimbAnimHelper.CrossFadeLocomotion(_ctx.Animator); });
        }

        public void Tick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
        }

        public bool CanSelfExit(out YuLsClimbState next)
        {
            next = YuLsClimbState.None;
            return false;
        }

        public void OnExit()
        {
        }
    }

    /// <summary>
    /// Tests for room to drop by offsetting the capsule check opposite CharacterUp by the hand
    /// reference height of the current hang type.
    /// </summary>
    public static class YuLsClimbExitToFallingHelper
    {
        public static bool CanExitAsFalling(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p)
        {
            var referenceOffsetY = p.IsBracedHang ? c.bracedHandReferenceOffset.y : c.freeHandReferenceOffset.y;
            // Vector3.zero adds nothing, so the value passed on is only this offset, not a world
            // position.
            var referencePointRemove = -m.CharacterUp * referenceOffsetY;
            return m.Helper.Cast.IsFreeCapsuleBase(Vector3.zero + referencePointRemove);
        }
    }

    /// <summary>
    /// Drops out of the hang at once: on entry it blends to locomotion over 0.1 and exits climbing
    /// in the same call.
    /// </summary>
    public class YuLsClimbExitToFallingState : IYuLsClimbState
    {
        public YuLsClimbState Type => YuLsClimbState.ExitToFalling;
        private readonly YuLsClimbComponent _ctx;

        private readonly TaltaLorInputHeld _jumpHeld = new(0.5f);

        public YuLsClimbExitToFallingState(YuLsClimbComponent ctx)
        {
            _ctx = ctx;
        }

        public bool OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers) => false;

        public void OnEnter()
        {
            YuLsClimbAnimHelper.CrossFadeLocomotion(_ctx.Animator, 0.1f);
            _ctx.ExitState();
        }

        public void Tick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
        }

        public bool CanSelfExit(out YuLsClimbState next)
        {
            next = YuLsClimbState.None;
            return false;
        }

        public void OnExit()
        {
        }
    }

    /// <summary>
    /// Holds the hang and hands per-tick input to the climb locomotion sub-system, which picks the
    /// next movement.
    /// </summary>
    public class YuLsClimbIdleState : IYuLsClimbState
    {
        public YuLsClimbState Type => YuLsClimbState.Idle;
        private readonly YuLsClimbComponent _ctx;

        public YuLsClimbIdleState(YuLsClimbComponent ctx)
        {
            _ctx = ctx;
        }

        public bool OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers) => false;

        public void OnEnter()
        {
            // The hang type is refreshed first because CrossFade resolves the braced or free idle
            // clip from it.
            YuLsClimbHelper.UpdateHangType(_ctx.Motor, _ctx.Config, _ctx.Params);
            YuLsClimbAnimHelper.CrossFade(_ctx.Animator, _ctx.Params);
            _ctx.Locomotion.OnEnter();
        }

        public void Tick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
            _ctx.Locomotion.OnTick(ref input, ref stopNextInputHandlers);
        }

        /// <summary>
        /// Leaves only after locomotion reports it executed a move; next is then the state it
        /// chose, for example ShimmyLeft.
        /// </summary>
        public bool CanSelfExit(out YuLsClimbState next)
        {
            next = _ctx.Locomotion.LocomotionState;
            return _ctx.Locomotion.LocomotionExecuted;
        }

        public void OnExit()
        {
            _ctx.Locomotion.OnExit();
        }
    }

    public class YuLsClimbJumpLeftState : YuLsClimbLocomotionBaseState
    {
        public YuLsClimbJumpLeftState(YuLsClimbComponent ctx) : base(ctx)
        {
        }

        protected override YuLsClimbState GetClimbState()
        {
            return YuLsClimbState.JumpLeft;
        }
    }

    public class YuLsClimbJumpRightState : YuLsClimbLocomotionBaseState
    {
        public YuLsClimbJumpRightState(YuLsClimbComponent ctx) : base(ctx)
        {
        }

        protected override YuLsClimbState GetClimbState()
        {
            return YuLsClimbState.JumpRight;
        }
    }

    /// <summary>
    /// Shared body for the one-clip movement states; subclasses only name their climb state, which
    /// also serves as Type.
    /// </summary>
    public abstract class YuLsClimbLocomotionBaseState : IYuLsClimbState
    {
        protected abstract YuLsClimbState GetClimbState();

        public YuLsClimbState Type => GetClimbState();

        private readonly YuLsClimbComponent _ctx;
        private bool _forceExit;

        protected YuLsClimbLocomotionBaseState(YuLsClimbComponent ctx)
        {
            _ctx = ctx;
        }

        public bool OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers) => false;

        public void OnEnter()
        {
            _forceExit = false;
            // Root-motion totals restart for each move, since the root-motion helper adds to them
            // while this clip plays.
            _ctx.Params.ResetRootMotionAccumParams();
            // The finish and grounding callbacks are empty. Only the 95% event matters, because it
            // lets the state leave just before the clip ends.
            YuLsClimbAnimHelper.PlaySequencer(
                _ctx.AnimSequencer,
                _ctx.Params,
                finishAction: () => { },
                forceGroundAction: () => { },
                crossFadeAction: () => { _forceExit = true; });
        }

        public void Tick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
        }

        /// <summary>
        /// Always returns to Idle, either when the sequencer stops or once the 95% event has fired,
        /// whichever comes first.
        /// </summary>
        public bool CanSelfExit(out YuLsClimbState next)
        {
            next = YuLsClimbState.Idle;
            return _ctx.AnimSequencer.IsNotPlaying() || _forceExit;
        }

        public void OnExit()
        {
            _ctx.Locomotion.OnExit();
        }
    }

    public class YuLsClimbShimmyLeftState : YuLsClimbLocomotionBaseState
    {
        public YuLsClimbShimmyLeftState(YuLsClimbComponent ctx) : base(ctx)
        {
        }

        protected override YuLsClimbState GetClimbState()
        {
            return YuLsClimbState.ShimmyLeft;
        }
    }

    public class YuLsClimbShimmyRightState : YuLsClimbLocomotionBaseState
    {
        public YuLsClimbShimmyRightState(YuLsClimbComponent ctx) : base(ctx)
        {
        }

        protected override YuLsClimbState GetClimbState()
        {
            return YuLsClimbState.ShimmyRight;
        }
    }

    /// <summary>
    /// Owns the registered states and the current one; it starts with no current state until some
    /// switch happens.
    /// </summary>
    public class YuLsClimbFsm : YuLsClimbSubBase
    {
        private readonly List<IYuLsClimbState> _fsm = new();

        private IYuLsClimbState _currentState = null;

        /// <summary>
        /// Registration order is the order OnInputHandler polls states for an input claim. A state
        /// type must be registered here before the machine can ever switch to it.
        /// </summary>
        public override void Constructor(YuLsClimbComponent owner)
        {
            base.Constructor(owner);
            Register(new YuLsClimbIdleState(owner));
            Register(new YuLsClimbShimmyLeftState(owner));
            Register(new YuLsClimbShimmyRightState(owner));
            Register(new YuLsClimbJumpLeftState(owner));
            Register(new YuLsClimbJumpRightState(owner));
            Register(new YuLsClimbExitToClimbUpState(owner));
            Register(new YuLsClimbExitToFallingState(owner));
            Register(new YuLsClimbEnterAsDropState(owner));
            Register(new YuLsClimbEnterAsFallingState(owner));
        }

        private void Register(IYuLsClimbState state)
        {
            _fsm.Add(state);
        }

        /// <summary>
        /// A state that claims the input becomes current at once, and the rest of this pass,
        /// including the tick, is skipped.
        /// </summary>
        public void OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
            foreach (var cur in _fsm)
            {
                if (cur.OnInputHandler(ref input, ref stopNextInputHandlers))
                {
                    SwitchState(cur);
                    return;
                }
            }

            _currentState?.Tick(ref input, ref stopNextInputHandlers);

            // The self-exit check runs right after Tick, so a state can finish and hand over in
            // the same pass.
            if (_currentState != null && _currentState.CanSelfExit(out var next))
            {
                // If no registered state has the requested type, Find yields null and SwitchState
                // leaves the current state as it is.
                var newState = _fsm.Find(s => s.Type == next);
                SwitchState(newState);
            }
        }

        /// <summary>
        /// Drops the current state without calling its OnExit, so the next switch starts with no
        /// old state to close.
        /// </summary>
        public void OnExit()
        {
            _currentState = null;
        }

        private void SwitchState(IYuLsClimbState newState)
        {
            if (newState == null)
            {
                return;
            }

            // Params can veto a change; the current state then stays active and is asked again on
            // the next pass.
            if (!Owner.Params.CanChangeState(newState.Type))
            {
                Debug.LogWarning($"{GetType()} state [ {newState.Type} ] can not be change!");
                return;
            }

            _currentState?.OnExit();

            _currentState = newState;
            // Written before OnEnter, so the clip helpers called from OnEnter already see the new
            // state.
            Owner.Params.SetCurrentState(newState.Type);
            newState.OnEnter();
        }
    }
}
