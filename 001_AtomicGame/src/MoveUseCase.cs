/*
 * Burst-compiled straight-line movement math. It advances a position along a direction by speed ×
 * deltaTime, and the second form also returns the velocity.
 */
namespace Atomic.Game
{
    using System.Runtime.CompilerServices;

    using Unity.Mathematics;
    using Unity.Burst;

    [BurstCompile]
    public static class MoveUseCase
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [BurstCompile]
        internal static void MoveStep(
            in float3 position,
            in float3 direction,
            in float speed,
            in float deltaTime,
            out float3 nextPosition
        )
        {
            // The direction is not normalised here, so its length scales the step. For example,
            // position 0, direction (1,0,0), speed 2 and deltaTime 0.5 give (1,0,0).
            nextPosition = position + (speed * deltaTime * direction);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [BurstCompile]
        internal static void MoveStepVelocity(
            in float3 position,
            in float3 direction,
            in float speed,
            in float deltaTime,
            out float3 velocity,
            out float3 nextPosition
        )
        {
            // Velocity is per second. Multiplying it by deltaTime gives the same step as MoveStep.
            velocity = speed * direction;
            nextPosition = position + (velocity * deltaTime);
        }
    }
}
