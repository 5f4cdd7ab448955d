/*
 * Base for scene component installers that set up game entities.
 */
using Atomic.Entities;
using JetBrains.Annotations;

namespace AtomicEntities.GameEntity.Core
{
    public abstract class SceneGameEntityInstaller : MonoEntityInstaller<IGameEntity>
    {
    }
}
