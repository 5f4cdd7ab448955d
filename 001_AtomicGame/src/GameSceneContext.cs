using Atomic.Entities;

namespace Atomic.Game
{
    /// <summary>
    /// Scene-hosted game context; it runs the context installers it lists.
    /// </summary>
    public class GameSceneContext : SceneEntity, IGameContext
    {
    }
}
