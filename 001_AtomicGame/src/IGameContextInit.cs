using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Context behaviours told when the context is initialised.
    /// </summary>
    public interface IGameContextInit : IEntityInit<IGameContext>
    {
    }
}
