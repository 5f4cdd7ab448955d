/*
 * Turns an entity's rotation one capped step toward a direction, at its rotate speed in degrees
 * per second, through RotateUseCase. The result is written back to the rotation.
 */
namespace Atomic.Game
{
    using UnityEngine;

    public static class TransformRotateUseCase
    {
        public static void TransformRotateStep(
            this IGameEntity entity,
            Vector3 direction,
            float deltaTime
        )
        {
            var rotation = GameEntityAPI.GetTransformRotation(entity);
            RotateUseCase.RotateStep(
                rotation.Value,
                direction,
                GameEntityAPI.GetTransformRotateSpeed(entity).Value,
                deltaTime,
                out var result
            );
            rotation.Value = result;
        }
    }
}
