/*
 * Scene pool of SceneGameEntity instances, exposed through the game entity pool contract.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public class SceneGameEntityPool : MonoEntityPool<IGameEntity, SceneGameEntity>, IGameEntityPool
    {
    }
}
