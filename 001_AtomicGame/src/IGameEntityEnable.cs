using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Behaviours told each time the game entity is enabled.
    /// </summary>
    public interface IGameEntityEnable : IEntityEnable<IGameEntity>, IGameEntityBehaviour
    {
    }
}
