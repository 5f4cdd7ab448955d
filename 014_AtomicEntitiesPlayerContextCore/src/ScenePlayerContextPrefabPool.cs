/*
 * Prefab-based pool of ScenePlayerContext instances typed as player contexts.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public class ScenePlayerContextPrefabPool : PrefabEntityPool<IPlayerContext, ScenePlayerContext>
    {
    }
}
