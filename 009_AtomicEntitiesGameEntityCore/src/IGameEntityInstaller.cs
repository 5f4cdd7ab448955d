/*
 * Installer contract whose Install method receives a game entity.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public interface IGameEntityInstaller : IEntityInstaller<IGameEntity>
    {
    }
}
