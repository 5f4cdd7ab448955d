using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    /// <summary>
    /// Behaviours that take part in entity initialisation; Init gets the game entity.
    /// </summary>
    public interface IGameEntityInit : IEntityInit<IGameEntity> { }
}
