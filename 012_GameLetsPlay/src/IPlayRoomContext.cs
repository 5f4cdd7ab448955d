using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Marker type so room code accepts only play room entities.
    /// </summary>
    public interface IPlayRoomContext : IEntity
    {
    }
}
