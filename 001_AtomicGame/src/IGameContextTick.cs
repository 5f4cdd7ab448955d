using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Context behaviours updated every frame while the context is enabled.
    /// </summary>
    public interface IGameContextTick : IEntityTick<IGameContext>
    {
    }
}
