/*
 * Scene pool of ScenePlayerContext objects, exposed through the player context pool interface.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public class ScenePlayerContextPool : MonoEntityPool<IPlayerContext, ScenePlayerContext>, IPlayerContextPool
    {
    }
}
