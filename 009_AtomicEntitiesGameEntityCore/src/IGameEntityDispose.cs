using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    /// <summary>
    /// Behaviours told when the game entity is disposed.
    /// </summary>
    public interface IGameEntityDispose : IEntityDispose<IGameEntity>, IGameEntityBehaviour
    {
    }
}
