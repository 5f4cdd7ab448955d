using UnityEngine;

namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Climb state and request holder. The resting state is Idle (the enter states start only
    /// from Idle); the stance check tells climbing from not climbing.
    /// </summary>
    public class YuLsClimbParams
    {
        public YuLsClimbState CurrentState { get; private set; } = YuLsClimbState.Idle;
        public YuLsClimbHangType HangType { get; private set; }
        public bool IsBracedHang => HangType == YuLsClimbHangType.BracedHang;

        public Vector3 TargetCharacterForward { get; set; }
        public Vector3 TargetCharacterRight { get; set; }
        public Vector3 TargetCharacterUp { get; set; }

        public float RootMotionUpAmountMultiplier { get; set; } = 1f;
        public float RootMotionForwardAmountMultiplier { get; set; } = 1f;
        public float RootMotionRightAmountMultiplier { get; set; } = 1f;

        public float RootMotionUpAmountAccum { get; set; }
        public float RootMotionForwardAmountAccum { get; set; }
        public float RootMotionRightAmountAccum { get; set; }

        public void SetCurrentState(YuLsClimbState state) => CurrentState = state;

        public void SetHangType(YuLsClimbHangType hangType) => HangType = hangType;

        /// <summary>
        /// Idle (also the resting value) may go to any state; every other state only back to Idle
        /// or out through an exit.
        /// </summary>
        public bool CanChangeState(YuLsClimbState next) =>
            CurrentState == YuLsClimbState.Idle
                ? next != YuLsClimbState.None
                : next is YuLsClimbState.Idle or YuLsClimbState.ExitToFalling or YuLsClimbState.ExitToClimbUp;

        /// <summary>
        /// Clears targets, hang type, multipliers and totals; CurrentState is kept.
        /// </summary>
        public void ResetParams()
        {
            HangType = YuLsClimbHangType.FreeHang;
            TargetCharacterForward = Vector3.zero;
            TargetCharacterRight = Vector3.zero;
            TargetCharacterUp = Vector3.zero;
            ResetRootMotionMultiplierParams();
            ResetRootMotionAccumParams();
        }

        public void ResetRootMotionMultiplierParams()
        {
            RootMotionUpAmountMultiplier = 1f;
            RootMotionForwardAmountMultiplier = 1f;
            RootMotionRightAmountMultiplier = 1f;
        }

        public void ResetRootMotionAccumParams()
        {
            RootMotionUpAmountAccum = 0f;
            RootMotionForwardAmountAccum = 0f;
            RootMotionRightAmountAccum = 0f;
        }
    }
}
