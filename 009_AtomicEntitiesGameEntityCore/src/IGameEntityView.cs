/*
 * Contract for any object that exposes the game entity it holds.
 */
namespace AtomicEntities.GameEntity.Core
{
    public interface IGameEntityView
    {
        IGameEntity Entity { get; }
    }
}
