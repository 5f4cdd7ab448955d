using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    /// <summary>
    /// Marker for behaviours that take part in entity initialisation.
    /// </summary>
    public interface IGameEntityInit : IEntityInit { }
}
