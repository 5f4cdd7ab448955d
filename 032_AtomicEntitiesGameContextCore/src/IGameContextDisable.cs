using Atomic.Entities;

namespace AtomicEntities.GameContext.Core
{
    /// <summary>
    /// Behaviours told each time the game context is disabled.
    /// </summary>
    public interface IGameContextDisable : IEntityDisable<IGameContext>, IGameContextBehaviour
    {
    }
}
