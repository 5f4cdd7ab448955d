using Atomic.Entities;

namespace AtomicEntities.GameContext.Core
{
    /// <summary>
    /// Behaviours told each time the game context is enabled.
    /// </summary>
    public interface IGameContextEnable : IEntityEnable<IGameContext>, IGameContextBehaviour
    {
    }
}
