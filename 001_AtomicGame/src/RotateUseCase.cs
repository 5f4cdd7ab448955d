/*
 * Burst-compiled turning math. One method turns a rotation toward facing a direction, with world
 * up, capped at an angular speed in degrees per second. The other measures the angle between two
 * rotations in degrees.
 */
namespace Atomic.Game
{
    using System.Runtime.CompilerServices;
    using Unity.Burst;
    using Unity.Mathematics;

    [BurstCompile]
    public static class RotateUseCase
    {
        /// <summary>
        /// The test is on the squared length, so any direction shorter than 0.01 leaves the
        /// rotation unchanged.
        /// </summary>
        private const float EPS = 1e-4f;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [BurstCompile]
        internal static void RotateStep(
            in quaternion current,
            in float3 direction,
            in float speedDeg,
            in float deltaTime,
            out quaternion result
        )
        {
            if (math.lengthsq(direction) < EPS)
            {
                result = current;
                return;
            }

            var target = quaternion.LookRotation(math.normalize(direction), math.up());

            RotateAngle(in current, in target, out var angle);

            // For example, 720°/s and deltaTime 0.02 allow 14.4° per step. A 90° gap then gives t
            // = 0.16 in the slerp.
            var maxAngle = speedDeg * deltaTime;
            // Within one step the rotation snaps to the target, which also avoids dividing by a
            // zero angle.
            if (angle <= maxAngle)
            {
                result = target;
                return;
            }

            var t = maxAngle / angle; 
            result = math.slerp(current, target, t);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [BurstCompile]
        internal static void RotateAngle(
            in quaternion current,
            in quaternion target,
            out float angle
        )
        {
            // The clamp keeps acos inside its domain when rounding pushes the dot just past ±1.
            var dot = math.clamp(math.dot(current.value, target.value), -1f, 1f);
            // cos(θ/2) = abs(dot(q1, q2))
            dot = math.abs(dot);
            // θ = 2 * acos(dot)
            angle = math.degrees(math.acos(dot)) * 2f;
        }
    }
}
