/*
 * Marker interface that ties the general entity contract to game entities.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public interface IGameEntity : IEntity
    {
    }
}
