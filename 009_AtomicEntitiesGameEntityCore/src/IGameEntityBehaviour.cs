/*
 * Marker interface for behaviours meant for game entities.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public interface IGameEntityBehaviour : IEntityBehaviour
    {
    }
}
