/*
 * Contract for views that expose the game entity they represent.
 */
namespace Atomic.Game
{
    public interface IGameEntityView
    {
        IGameEntity Entity { get; }
    }
}
