/*
 * Installer contract whose Install method targets player contexts only.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public interface IPlayerContextInstaller : IEntityInstaller<IPlayerContext>
    {
    }
}
