using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Room behaviours stepped every fixed step while the room is enabled.
    /// </summary>
    public interface IPlayRoomContextFixedTick : IEntityFixedTick<IPlayRoomContext>
    {
    }
}
