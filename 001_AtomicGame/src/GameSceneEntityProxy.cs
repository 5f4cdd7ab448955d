/*
 * Scene proxy to a GameSceneEntity that also exposes IGameEntity.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public class GameSceneEntityProxy
        : SceneEntityProxy<GameSceneEntity>,
          IGameEntity
    { }
}
