/*
 * Scene entity that serves as the play room context, adding no members of its own.
 */
using Atomic.Entities;

namespace Game.LetsPlay
{
    public class PlayRoomSceneContext : MonoEntity, IPlayRoomContext
    {
        
    }
}
