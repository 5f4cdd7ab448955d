using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Behaviours told when the game entity is disposed.
    /// </summary>
    public interface IGameEntityDispose : IEntityDispose<IGameEntity>, IGameEntityBehaviour
    {
    }
}
