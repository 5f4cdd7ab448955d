using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Room behaviours told each time the room is enabled.
    /// </summary>
    public interface IPlayRoomContextEnable : IEntityEnable<IPlayRoomContext>
    {
    }
}
