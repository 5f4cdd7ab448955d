/*
 * Scene aspect base typed to player contexts, with no added members.
 */
using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public abstract class ScenePlayerContextAspect : MonoEntityAspect<IPlayerContext>
    {
    }
}
