/*
 * Asset-based aspect for player contexts; subclasses define what Apply and Discard do to a
 * context.
 */
using Atomic.Entities;
using UnityEngine;


namespace AtomicEntities.PlayerContext.Core
{
    public abstract class PlayerContextScriptableAspect : ScriptableObject, IEntityAspect<IPlayerContext>
    {
        public abstract void Apply(IPlayerContext context);

        public abstract void Discard(IPlayerContext context);
    }
}
