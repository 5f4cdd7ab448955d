/*
 * Pool contract specialised to the IGameEntity type.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public interface IGameEntityPool : IEntityPool<IGameEntity>
    {
    }
}
