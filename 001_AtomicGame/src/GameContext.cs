/*
 * Game-level entity that passes its name and its initial tag, value and behaviour capacities
 * straight to the Entity base constructor.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public class GameContext : Entity, IGameContext
    {
        public GameContext(string name = null, int tagCapacity = 0, int valueCapacity = 0, int behaviourCapacity = 0) : base(name, tagCapacity, valueCapacity, behaviourCapacity)
        {
        }
    }
}
