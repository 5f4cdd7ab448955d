/*
 * A ScriptableObject asset that applies a change to a game entity and can later discard it.
 */
using Atomic.Entities;
using UnityEngine;

namespace AtomicEntities.GameEntity.Core
{
    public abstract class GameEntityScriptableAspect : ScriptableObject, IEntityAspect<IGameEntity>
    {
        public abstract void Apply(IGameEntity entity);

        public abstract void Discard(IGameEntity entity);
    }
}
