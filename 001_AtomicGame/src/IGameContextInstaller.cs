using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Installer contract narrowed to game contexts.
    /// </summary>
    public interface IGameContextInstaller : IEntityInstaller<IGameContext>
    {
    }
}
