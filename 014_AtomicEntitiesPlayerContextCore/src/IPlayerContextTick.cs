using Atomic.Entities;

namespace AtomicEntities.PlayerContext.Core
{
    /// <summary>
    /// Behaviours ticked every frame while the player context is enabled.
    /// </summary>
    public interface IPlayerContextTick : IEntityTick<IPlayerContext>, IPlayerContextBehaviour
    {
    }
}
