/*
 * Prefab-based pool of SceneGameEntity instances typed as game entities.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public class SceneGameEntityPrefabPool : PrefabEntityPool<IGameEntity, SceneGameEntity>
    {
    }
}
