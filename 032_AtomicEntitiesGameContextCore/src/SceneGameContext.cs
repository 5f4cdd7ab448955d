using Atomic.Entities;

namespace AtomicEntities.GameContext.Core
{
    /// <summary>
    /// Scene host of the game context; its installers fill it when the scene wakes.
    /// </summary>
    public class SceneGameContext : MonoEntity, IGameContext
    {
    }
}
