using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Entity that holds an inventory with its database and filter.
    /// </summary>
    public interface IGameInventory : IEntity
    {
    }
}
