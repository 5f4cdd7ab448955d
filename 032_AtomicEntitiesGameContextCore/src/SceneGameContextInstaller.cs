using Atomic.Entities;

namespace AtomicEntities.GameContext.Core
{
    /// <summary>
    /// Scene-placed installer base for the game context.
    /// </summary>
    public abstract class SceneGameContextInstaller : MonoEntityInstaller<IGameContext>
    {
    }
}
