/*
 * Entity pool contract specialised to hand out player contexts.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public interface IPlayerContextPool : IEntityPool<IPlayerContext>
    {
    }
}
