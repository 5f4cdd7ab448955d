/*
 * Vector helpers for turning a rotation toward a direction and for measuring how squarely the
 * character faces a wall.
 */
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsHelper
    {
        #region Vectors

        /// <summary>
        /// Changes only the yaw of newRot, keeping its pitch and roll. Yaw comes from the flattened
        /// direction's x and z, so (1, 0, 0) gives 90°. A positive speedTime lerps from the current
        /// yaw by that fraction; zero snaps.
        /// </summary>
        public static void RotateStep(
            ref Quaternion newRot,
            Vector3 up,
            Vector3 rotateToDir,
            float speedTime = 0f)
        {
            // Направление на точку (плоское)
            var dirToPoint = Vector3.ProjectOnPlane(
                rotateToDir,
                up
            ).normalized;

            var yaw = Mathf.Atan2(dirToPoint.x, dirToPoint.z) * Mathf.Rad2Deg;

            var finalYaw = speedTime > 0f
                ? Mathf.LerpAngle(newRot.eulerAngles.y, yaw, speedTime)
                : yaw;

            // повор персонажа (чтобы лицом к точке)
            newRot = Quaternion.Euler(
                newRot.eulerAngles.x,
                finalYaw,
                newRot.eulerAngles.z
            );
        }
        // Удобный метод для climb
        // Чем ближе к 0 - тем сильнее направлен в стену
        public static float GetAngleToSurface(Vector3 forward, Vector3 up, Vector3 normal)
        {
            // The tangent runs along the wall. Facing into the wall or straight away from it gives
            // 0, and facing along it gives 90; for example, normal (0, 0, -1) with forward (1, 0,
            // 0) gives 90.
            var tangent = Vector3.Cross(normal, up);
            return Mathf.Abs(Vector3.Angle(forward, tangent) - 90f);
        }

        // forwardNormal
        public static bool CheckWallNormalAngleLimit(YuKiMotor motor, Vector3 normal, float wallNormalAngleLimit)
        {
            return GetAngleToSurface(
                motor.CharacterForward,
                motor.CharacterUp,
                normal
            ) <= wallNormalAngleLimit;
        }
        #endregion
    }
}
