/*
 * Checks and finishes the climb-up exit from a hang. CanExitAsClimbUp measures how far the
 * character must rise to reach the hang reference point and asks the motor whether the capsule
 * fits at that upward offset. SnapAfterExitAsClimbUp then sets the target facing and adds the
 * hang-type offsets.
 */
using UnityEngine;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Climb Up 이후 Idle까지 가는 경로 처리하는 유틸
    /// </summary>
    public static class YuLsClimbExitToClimbUpHelper
    {
        public static bool CanExitAsClimbUp(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p)
        {
            // Height gap to the hang reference point plus the collision offset. For example,
            // reference y 3.2, position y 1.5 and offset 0.01 give 1.71.
            var warpDist = YuLsClimbHelper.GetHangReferencePoint(m, c, p).y - m.TransientPosition.y + m.CollisionOffsetCorrect;
            if (!m.Helper.Cast.IsFreeCapsuleForward(Vector3.zero + m.CharacterUp * warpDist))
                return false;

            return true;
        }

        public static void SnapAfterExitAsClimbUp(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p)
        {
            // Rotation runs first because the position pass reads CharacterForward.
            SnapAfterEnterFinished(m, p);
            SnapAfterEnterFinished(m, c, p);
        }

        private static void SnapAfterEnterFinished(YuKiMotor motor, YuLsClimbConfig c, YuLsClimbParams p)
        {
            var position = motor.TransientPosition;

            if (p.HangType == YuLsClimbHangType.FreeHang)
            {
                position += motor.CharacterUp * c.exitToClimbUpFreeHangSnapUpOffset;
                position += motor.CharacterForward * c.exitToClimbUpFreeHangSnapForwardOffset;
            }
            else
            {
                position += motor.CharacterUp * c.exitToClimbUpBracedHangSnapUpOffset;
                position += motor.CharacterForward * c.exitToClimbUpBracedHangSnapForwardOffset;
            }

            motor.SetTransformPosition(position, internalCall: true);
        }

        private static void SnapAfterEnterFinished(YuKiMotor motor, YuLsClimbParams p)
        {
            // 노이즈 방지
            var f = p.TargetCharacterForward;
            // Below a length of 0.001, the current forward is used instead.
            if (f.sqrMagnitude < 1e-6f)
                f = motor.CharacterForward;

            var characterRotation = Quaternion.LookRotation(f, motor.CharacterUp);
            motor.SetTransformRotation(characterRotation, internalCall: true);
        }
    }
}
