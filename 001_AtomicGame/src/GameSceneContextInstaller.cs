using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Base for installer components that set up a scene game context.
    /// </summary>
    public abstract class GameSceneContextInstaller : SceneEntityInstaller<IGameContext>
    {
    }
}
