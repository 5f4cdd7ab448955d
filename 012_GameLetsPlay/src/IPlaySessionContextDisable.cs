using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Session behaviours told each time the session is disabled.
    /// </summary>
    public interface IPlaySessionContextDisable : IEntityDisable<IPlaySessionContext>
    {
    }
}
