/*
 * Fixed-tick system that moves each entity that is tagged as moveable and has a world update
 * priority. It consumes the entity's pending move request. When a request was present, it runs the
 * move command with that direction and the tick delta.
 */
using System;
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    [Serializable]
    public sealed class WorldMoveFixedTickSystem : GameContextFixedTickPrioritySystem
    {
        protected override IReadOnlyEntityCollection<IGameEntity> ProvideEntityCollection(IGameContext context)
        {
            return new EntityFilter<IGameEntity>(
                context.GetEntityWorld(),
                e => e.HasMoveableTag() && e.HasWorldEntityUpdatePriority(),
                Array.Empty<IEntityTrigger<IGameEntity>>());
        }

        protected override void Update(IGameEntity entity, float deltaTime)
        {
            // A move runs this tick only for a request that Consume yields.
            if (entity.GetWorldMoveRequest().Consume(out var direction))
            {
                entity.GetWorldMoveCommand().Invoke(direction, deltaTime);
            }
        }
    }
}
