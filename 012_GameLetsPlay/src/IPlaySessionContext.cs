using Atomic.Entities;

namespace Game.LetsPlay
{
    /// <summary>
    /// Marker type so session code accepts only play session entities.
    /// </summary>
    public interface IPlaySessionContext : IEntity
    {
    }
}
