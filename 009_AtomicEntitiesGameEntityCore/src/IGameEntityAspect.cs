/*
 * Aspect contract fixed to game entities rather than any entity.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public interface IGameEntityAspect : IEntityAspect<IGameEntity>
    {
    }
}
