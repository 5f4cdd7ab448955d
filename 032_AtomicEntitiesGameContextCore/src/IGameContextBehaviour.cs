using Atomic.Entities;

namespace AtomicEntities.GameContext.Core
{
    /// <summary>
    /// Marker so behaviours can be chosen for the game context by reference.
    /// </summary>
    public interface IGameContextBehaviour : IEntityBehaviour
    {
    }
}
