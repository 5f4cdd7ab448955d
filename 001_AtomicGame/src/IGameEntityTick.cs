using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Behaviours updated every frame while the game entity is enabled.
    /// </summary>
    public interface IGameEntityTick : IEntityTick<IGameEntity>, IGameEntityBehaviour
    {
    }
}
