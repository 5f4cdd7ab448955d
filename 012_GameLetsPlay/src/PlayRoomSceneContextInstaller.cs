/*
 * Abstract base for scene installers that set up a play room context.
 */
using Atomic.Entities;

namespace Game.LetsPlay
{
    public abstract class PlayRoomSceneContextInstaller : MonoEntityInstaller<IPlayRoomContext>
    {
        
    }
}
