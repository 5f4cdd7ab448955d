using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Entity that holds the game's audio volumes and mixer.
    /// </summary>
    public interface IGameAudio : IEntity
    {
    }
}
