/*
 * Abstract scene entity aspect base bound to IGameEntity.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public abstract class GameSceneEntityAspect : SceneEntityAspect<
        IGameEntity>
    { }
}
