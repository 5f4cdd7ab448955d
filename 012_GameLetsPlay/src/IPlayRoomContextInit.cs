using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Room behaviours that take part in initialisation.
    /// </summary>
    public interface IPlayRoomContextInit : IEntityInit<IPlayRoomContext>
    {
    }
}
