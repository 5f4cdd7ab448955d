/*
 * Proxy to a ScenePlayerContext that itself counts as a player context.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public class ScenePlayerContextProxy : MonoEntityProxy<ScenePlayerContext>, IPlayerContext
    {
    }
}
