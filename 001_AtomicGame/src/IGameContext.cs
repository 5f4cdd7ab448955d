using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Entity that holds the match state: world, cycle, result and timer.
    /// </summary>
    public interface IGameContext : IEntity
    {
    }
}
