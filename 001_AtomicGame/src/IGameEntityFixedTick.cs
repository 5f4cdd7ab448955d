using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Behaviours updated every fixed step while the game entity is enabled.
    /// </summary>
    public interface IGameEntityFixedTick : IEntityFixedTick<IGameEntity>, IGameEntityBehaviour
    {
    }
}
