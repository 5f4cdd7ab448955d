/*
 * Abstract installer base. Each subclass adds its own parts to a game context in Install.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public abstract class GameContextInstaller : IGameContextInstaller
    {
        public abstract void Install(IGameContext context);
    }
}
