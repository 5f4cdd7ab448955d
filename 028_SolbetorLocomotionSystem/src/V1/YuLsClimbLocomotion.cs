using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Picks the next move from the hang: left/right shimmy or jump where the ledge holds, up
    /// climbs out onto the top, down lets go. No up/down moves along the wall exist.
    /// </summary>
    public class YuLsClimbLocomotion : YuLsClimbSubBase
    {
        public YuLsClimbState LocomotionState { get; private set; }
        public bool LocomotionExecuted { get; private set; }

        public void OnEnter() => OnExit();

        public void OnTick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
            if (LocomotionExecuted || Owner.IsInputBlocked) return;

            var m = Owner.Motor;
            var c = Owner.Config;
            var p = Owner.Params;
            var next = YuLsClimbAnimHelper.CalcMoveClimbState(Owner.Module.input.CachedMotorInputStruct.CalcMoveInput, input.IsJump);
            var can = false;
            switch (next)
            {
                case YuLsClimbState.ShimmyLeft:
                case YuLsClimbState.ShimmyRight:
                    can = YuLsClimbLocoLeftRightHelper.CanShimmyLeftRight(m, c, p, next == YuLsClimbState.ShimmyRight);
                    break;
                case YuLsClimbState.JumpLeft:
                case YuLsClimbState.JumpRight:
                    can = YuLsClimbLocoLeftRightHelper.CanJumpLeftRight(m, c, p, next == YuLsClimbState.JumpRight);
                    break;
                case YuLsClimbState.ShimmyUp:
                case YuLsClimbState.JumpUp:
                    next = YuLsClimbState.ExitToClimbUp;
                    can = YuLsClimbExitToClimbUpHelper.CanExitAsClimbUp(m, c, p);
                    break;
                case YuLsClimbState.ShimmyDown:
                case YuLsClimbState.JumpDown:
                    next = YuLsClimbState.ExitToFalling;
                    can = YuLsClimbExitToFallingHelper.CanExitAsFalling(m, c, p);
                    break;
            }

            if (!can) return;
            LocomotionState = next;
            LocomotionExecuted = true;
            input.IsJump = false;
            stopNextInputHandlers = true;
        }

        /// <summary>
        /// Called on leaving Idle and again on leaving the move, so it only resets.
        /// </summary>
        public void OnExit()
        {
            LocomotionExecuted = false;
            LocomotionState = YuLsClimbState.None;
        }
    }
}
