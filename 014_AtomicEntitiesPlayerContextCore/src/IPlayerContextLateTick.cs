using Atomic.Entities;

namespace AtomicEntities.PlayerContext.Core
{
    /// <summary>
    /// Behaviours ticked after every frame's updates while the player context is enabled.
    /// </summary>
    public interface IPlayerContextLateTick : IEntityLateTick<IPlayerContext>, IPlayerContextBehaviour
    {
    }
}
