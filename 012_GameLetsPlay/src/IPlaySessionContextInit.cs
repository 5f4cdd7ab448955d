using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Session behaviours that take part in initialisation.
    /// </summary>
    public interface IPlaySessionContextInit : IEntityInit<IPlaySessionContext>
    {
    }
}
