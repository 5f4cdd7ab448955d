using Atomic.Elements;
using Atomic.Ext;
using UnityEngine;
using Unity.Mathematics;

namespace Atomic.Game
{
    /// <summary>
    /// Moves an entity by computing the next world position from the current position, direction,
    /// move speed and deltaTime through MoveUseCase.MoveStep.
    /// </summary>
    public static class WorldMoveUseCase
    {
        // Methods
        public static void WorldMoveStep(this IGameEntity entity,
            Vector3 direction, float deltaTime)
        {
            var position = entity.GetWorldPosition();
            MoveUseCase.MoveStep(position.Value, direction,
                entity.GetWorldMoveSpeed().Value, deltaTime, out var result);
            // Writing through the reactive position lets observers, such as
            // WorldPositionViewBehaviour, follow the change.
            position.Value = result;
        }
    }
}
