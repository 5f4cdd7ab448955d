using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Room behaviours told each time the room is disabled.
    /// </summary>
    public interface IPlayRoomContextDisable : IEntityDisable<IPlayRoomContext>
    {
    }
}
