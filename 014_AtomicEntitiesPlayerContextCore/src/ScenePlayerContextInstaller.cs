/*
 * Common base for scene installers that configure player contexts.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public abstract class ScenePlayerContextInstaller : MonoEntityInstaller<IPlayerContext>
    {
    }
}
