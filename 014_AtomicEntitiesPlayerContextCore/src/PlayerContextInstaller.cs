/*
 * Abstract plain C# base that implements the player context installer contract.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public abstract class PlayerContextInstaller : IPlayerContextInstaller
    {
        public abstract void Install(IPlayerContext context);
    }
}
