/*
 * Abstract base for scene installers that set up an IPlaySessionContext entity.
 */
using Atomic.Entities;

namespace Game.LetsPlay
{
    public abstract class PlaySessionSceneContextInstaller : MonoEntityInstaller<IPlaySessionContext>
    {
    }
}
