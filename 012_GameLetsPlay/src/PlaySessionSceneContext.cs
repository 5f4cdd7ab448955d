/*
 * Scene MonoEntity that serves as the play session context; it adds no members.
 */
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;

namespace Game.LetsPlay
{
    public class PlaySessionSceneContext : MonoEntity, IPlaySessionContext
    {
    }
}
