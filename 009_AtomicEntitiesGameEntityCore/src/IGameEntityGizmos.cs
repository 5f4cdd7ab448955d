using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    /// <summary>
    /// Behaviours that draw the game entity's gizmos in the editor.
    /// </summary>
    public interface IGameEntityGizmos : IEntityGizmos<IGameEntity>, IGameEntityBehaviour
    {
    }
}
