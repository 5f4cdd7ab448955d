/*
 * Proxy component for a SceneGameEntity that itself counts as a game entity.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public class SceneGameEntityProxy : MonoEntityProxy<SceneGameEntity>, IGameEntity
    {
    }
}
