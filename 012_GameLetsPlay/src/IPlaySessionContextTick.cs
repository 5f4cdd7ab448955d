using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Session behaviours ticked every frame while the session is enabled.
    /// </summary>
    public interface IPlaySessionContextTick : IEntityTick<IPlaySessionContext>
    {
    }
}
