/*
 * Base class for plain-class installers that set up a game entity.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public abstract class GameEntityInstaller : IGameEntityInstaller
    {
        public abstract void Install(IGameEntity entity);
    }
}
