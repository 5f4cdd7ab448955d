using Atomic.Entities;

namespace AtomicEntities.PlayerContext.Core
{
    /// <summary>
    /// Behaviours that take part in player-context initialisation.
    /// </summary>
    public interface IPlayerContextInit : IEntityInit<IPlayerContext>, IPlayerContextBehaviour
    {
    }
}
