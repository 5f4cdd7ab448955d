/*
 * A plain, non-scene entity that carries the IGameEntity marker.
 */
using Atomic.Entities;

namespace AtomicEntities.GameEntity.Core
{
    public class GameEntity : Entity, IGameEntity
    {
        /// <summary>
        /// Every argument passes unchanged to the base Entity constructor.
        /// </summary>
        public GameEntity(
            string name = null, int tagCapacity = 0, int valueCapacity = 0, int behaviourCapacity = 0) :
            base(name, tagCapacity, valueCapacity, behaviourCapacity)
        {
        }
    }
}
