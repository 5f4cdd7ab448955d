using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Behaviours told when the game entity is initialised.
    /// </summary>
    public interface IGameEntityInit : IEntityInit<IGameEntity>, IGameEntityBehaviour
    {
    }
}
