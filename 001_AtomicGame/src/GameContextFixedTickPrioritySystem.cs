/*
 * Base for fixed-tick systems that update a game context's entities in priority order. The update
 * settings come from the serialized _settings field. Each entity's priority is read from its world
 * update priority value. A GameEntityUpdatePriorityTrigger is supplied as the only priority
 * trigger.
 */
using System;
using System.Collections.Generic;
using Atomic.Entities;

namespace Atomic.Game
{
    [Serializable]
    public abstract class GameContextFixedTickPrioritySystem : FixedTickPriorityEntitySystem<IGameContext, IGameEntity>
    {
        [UnityEngine.SerializeField]
        private PriorityEntityUpdateSettings _settings;
        
        protected override PriorityEntityUpdateSettings ProvideUpdateSettings(IGameContext context)
        {
            return _settings;
        }

        protected override IEnumerable<IEntityTrigger<IGameEntity>> ProvidePriorityTriggers(IGameContext context)
        {
            yield return new GameEntityUpdatePriorityTrigger();
        }

        protected override EntityUpdatePriority GetPriority(IGameEntity entity)
        {
            return entity.GetWorldEntityUpdatePriority().Value;
        }
    }
}
