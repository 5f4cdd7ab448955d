using Atomic.Entities;

namespace AtomicEntities.GameContext.Core
{
    /// <summary>
    /// Marker type so game-context code accepts only game-context entities.
    /// </summary>
    public interface IGameContext : IEntity
    {
    }
}
