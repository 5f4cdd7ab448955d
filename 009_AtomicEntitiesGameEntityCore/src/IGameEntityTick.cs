using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    /// <summary>
    /// Behaviours ticked every frame while the game entity is enabled.
    /// </summary>
    public interface IGameEntityTick : IEntityTick<IGameEntity>, IGameEntityBehaviour
    {
    }
}
