/*
 * Installer contract narrowed to game entities, adding no members.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public interface IGameEntityInstaller : IEntityInstaller<IGameEntity>
    {
    }
}
