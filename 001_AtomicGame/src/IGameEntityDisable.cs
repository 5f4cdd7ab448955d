using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Behaviours told each time the game entity is disabled.
    /// </summary>
    public interface IGameEntityDisable : IEntityDisable<IGameEntity>, IGameEntityBehaviour
    {
    }
}
