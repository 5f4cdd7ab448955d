using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Entity type that the game's installers, behaviours, pools and views work on.
    /// </summary>
    public interface IGameEntity : IEntity
    {
    }
}
