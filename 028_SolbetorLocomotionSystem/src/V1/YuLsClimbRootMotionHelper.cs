/*
 * Applies the animator's root-motion deltas to the kinematic motor during climbing, rotation first
 * and then position. The position delta is split onto the target right, up and forward axes stored
 * in the params. Axes the current move must not travel along are zeroed, and the rest are scaled
 * by the per-axis multipliers, such as the sideways one set by the ledge checks. The applied
 * amounts are added to the params' running totals.
 */
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsClimbRootMotionHelper
    {
        public static void AnimatorMove(YuKiMotor motor, YuLsClimbParams p, Vector3 deltaPos, Quaternion deltaRot)
        {
            MotorRotation(motor, p, deltaRot);
            MotorPosition(motor, p, deltaPos);
        }

        private static void MotorRotation(YuKiMotor motor, YuLsClimbParams p, Quaternion deltaRot)
        {
            // During a drop entry, rotation is applied only while the signed angle from the
            // current forward to the target forward, measured around the target up, is negative.
            // The delta is dropped as soon as that angle reaches zero or becomes positive.
            if (p.CurrentState == YuLsClimbState.EnterAsDrop)
            {
                if (Vector3.SignedAngle(motor.CharacterForward, p.TargetCharacterForward, p.TargetCharacterUp) < 0)
                {
                    motor.SetTransformRotation(deltaRot * motor.TransientRotation);
                }
            }
            else
            {
                var newRotation = deltaRot * motor.TransientRotation;
                motor.SetTransformRotation(newRotation);
            }
        }

        private static void MotorPosition(YuKiMotor motor, YuLsClimbParams p, Vector3 deltaPos)
        {
            var newPosition = motor.TransientPosition + deltaPos;
            var upVector = p.TargetCharacterUp;
            var forwardVector = p.TargetCharacterForward;
            var rightVector = p.TargetCharacterRight;

            var localDeltaPos = newPosition - motor.TransientPosition;
            // Projecting onto the target basis, not the motor's own axes, keeps the motion aligned
            // to the ledge even while the body is still turning.
            var rX = Vector3.Dot(localDeltaPos, rightVector);
            var rZ = Vector3.Dot(localDeltaPos, forwardVector);
            var rY = Vector3.Dot(localDeltaPos, upVector);

            // Sideways moves keep only the right component, vertical moves keep only the up
            // component, and a drop entry loses only the right component. Any other state keeps
            // all three.
            if (p.CurrentState is YuLsClimbState.JumpLeft or YuLsClimbState.JumpRight or YuLsClimbState.ShimmyLeft or YuLsClimbState.ShimmyRight)
            {
                rY = 0;
                rZ = 0;
            }
            else if (p.CurrentState is YuLsClimbState.JumpUp or YuLsClimbState.JumpDown or YuLsClimbState.ShimmyUp or YuLsClimbState.ShimmyDown)
            {
                rX = 0;
                rZ = 0;
            }
            else if (p.CurrentState is YuLsClimbState.EnterAsDrop)
            {
                rX = 0;
            }

            // For example, in ShimmyRight with rX 0.02 and a right multiplier of 0.6, the motor
            // moves 0.012 right and nothing else.
            rY *= p.RootMotionUpAmountMultiplier;
            rZ *= p.RootMotionForwardAmountMultiplier;
            rX *= p.RootMotionRightAmountMultiplier;

            newPosition = motor.TransientPosition + rightVector * rX + upVector * rY + forwardVector * rZ;

            motor.SetTransformPosition(newPosition);

            // Totals add the scaled values actually applied; the movement states reset them on
            // entry.
            p.RootMotionUpAmountAccum += rY;
            p.RootMotionForwardAmountAccum += rZ;
            p.RootMotionRightAmountAccum += rX;
        }
    }
}
