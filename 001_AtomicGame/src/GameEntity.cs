/*
 * Concrete game entity that passes an optional name and initial tag, value and behaviour
 * capacities to the base Entity.
 */
using Atomic.Entities;

namespace Atomic.Game
{
    public class GameEntity : Entity, IGameEntity
    {
        // Methods
        public GameEntity(string name = null,
            int tagCapacity = 0,
            int valueCapacity = 0,
            int behaviourCapacity = 0) 
            : base(name, tagCapacity, valueCapacity, behaviourCapacity) { }
    }
}
