/*
 * Marker interface narrowing the library's entity type to player contexts; it adds no members.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public interface IPlayerContext : IEntity
    {
    }
}
