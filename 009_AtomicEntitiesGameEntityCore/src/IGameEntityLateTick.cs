using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    /// <summary>
    /// Behaviours ticked after every frame's updates while the game entity is enabled.
    /// </summary>
    public interface IGameEntityLateTick : IEntityLateTick<IGameEntity>, IGameEntityBehaviour
    {
    }
}
