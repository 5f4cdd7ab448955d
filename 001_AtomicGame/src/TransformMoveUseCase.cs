/*
 * Moves an entity's position by one step. It computes velocity and the next position through
 * MoveUseCase, then stores both. For example, speed 3.125, direction (0,0,1) and deltaTime 0.02
 * give velocity (0,0,3.125) and a move of 0.0625.
 */
namespace Atomic.Game
{
    using Elements;
    using Unity.Mathematics;
    using UnityEngine;

    public static class TransformMoveUseCase
    {
        public static void TransformMoveStep(this IGameEntity entity, Vector3 direction, float deltaTime)
        {
            // The position variable is kept so the new position can be written back to it.
            var position = GameEntityAPI.GetTransformPosition(entity);
            MoveUseCase.MoveStepVelocity(
                (float3)position.Value,
                direction,
                GameEntityAPI.GetTransformMoveSpeed(entity).Value,
                deltaTime,
                out var velocity,
                out var nextPosition
            );
            GameEntityAPI.GetTransformMoveVelocity(entity).Value = velocity;
            position.Value = nextPosition;
        }
    }
}
