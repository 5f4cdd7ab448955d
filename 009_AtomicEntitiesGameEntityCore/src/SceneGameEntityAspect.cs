/*
 * Base for scene component aspects that act on game entities.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public abstract class SceneGameEntityAspect : MonoEntityAspect<IGameEntity>
    {
    }
}
