/*
 * Marker base that the game entity lifecycle interfaces all extend.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public interface IGameEntityBehaviour : IEntityBehaviour
    {
    }
}
