using Atomic.Elements;
using Atomic.Ext;
using UnityEngine;
using Unity.Mathematics;

namespace Atomic.Game
{
    /// <summary>
    /// Rotates an entity by computing the next world rotation from the current rotation, direction,
    /// rotate speed and deltaTime through RotateUseCase.RotateStep.
    /// </summary>
    public static class WorldRotateUseCase
    {
        // Methods
        public static void WorldRotateStep(this IGameEntity entity,
            Vector3 direction, float deltaTime)
        {
            var rotation = entity.GetWorldRotation();
            RotateUseCase.RotateStep(rotation.Value, direction,
                entity.GetWorldRotateSpeed().Value, deltaTime, out var result);
            // Writing through the reactive rotation lets observers, such as
            // WorldRotationViewBehaviour, follow the change.
            rotation.Value = result;
        }
    }
}
