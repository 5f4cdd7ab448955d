/*
 * Abstract base for scene entity installers typed to IGameEntity.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public abstract class GameSceneEntityInstaller :
        SceneEntityInstaller<IGameEntity> { }
}
