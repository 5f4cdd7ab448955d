using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Session behaviours told each time the session is enabled.
    /// </summary>
    public interface IPlaySessionContextEnable : IEntityEnable<IPlaySessionContext>
    {
    }
}
