/*
 * Marker interface for behaviours meant for player contexts; it adds no members.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public interface IPlayerContextBehaviour : IEntityBehaviour
    {
    }
}
