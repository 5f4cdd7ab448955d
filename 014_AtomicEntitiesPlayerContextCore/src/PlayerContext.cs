 /*
  * Plain player context entity; the constructor forwards its name and three capacity arguments,
  * which default to null and zero, unchanged to Entity.
  */
 using Atomic.Entities;


namespace AtomicEntities.PlayerContext.Core
{
    public class PlayerContext : Entity, IPlayerContext
    {
        public PlayerContext(string name = null, int tagCapacity = 0, int valueCapacity = 0, int behaviourCapacity = 0) :
            base(name, tagCapacity, valueCapacity, behaviourCapacity)
        {
        }
    }
}
