/*
 * Holds small climb checks shared by the states and movement helpers: failure with a reset, the
 * wall angle limit, the hand reference point, and choosing free or braced hang from a short
 * forward ray.
 */
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsClimbHelper
    {
        /// <summary>
        /// Clears the climb params and returns false, so a check can reset and fail in one return
        /// statement.
        /// </summary>
        public static bool Fail(YuLsClimbParams p)
        {
            p.ResetParams();
            return false;
        }

        public static bool CheckWallNormalAngleLimit(YuKiMotor motor, YuLsClimbConfig config, Vector3 normal)
        {
            return YuLsHelper.CheckWallNormalAngleLimit(motor, normal, config.wallForwardAngleLimit);
        }

        /// <summary>
        /// Only the Y and Z of the hang type's hand offset are used, as distances along CharacterUp
        /// and CharacterForward. For example, an offset of (0, 1.5, 0.3) puts the point 1.5 above
        /// and 0.3 in front of the motor.
        /// </summary>
        public static Vector3 GetHangReferencePoint(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p)
        {
            var referenceOffsetY = p.IsBracedHang ? c.bracedHandReferenceOffset.y : c.freeHandReferenceOffset.y;
            var referenceOffsetZ = p.IsBracedHang ? c.bracedHandReferenceOffset.z : c.freeHandReferenceOffset.z;
            var referencePointAdd = m.TransientPosition +
                                    m.CharacterUp * referenceOffsetY +
                                    m.CharacterForward * referenceOffsetZ;
            return referencePointAdd;
        }

        public static void UpdateHangType(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p)
        {
            var hangType = YuLsClimbHangType.FreeHang;
            // The ray is two capsule radii long; with a radius of 0.3, a wall within 0.6 in front
            // makes the hang braced.
            if (TaltaLorCustomCastHelper.RayCastNonAllocWithDebug(m.TransientPosition, m.CharacterForward, m.settings.capsuleRadius * 2, out _, m.Capsule))
            {
                hangType = YuLsClimbHangType.BracedHang;
            }

            p.SetHangType(hangType);
        }
    }
}
