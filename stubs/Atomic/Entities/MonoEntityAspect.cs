// Replacement for Atomic.Entities: base of the aspect components placed in a scene.
using UnityEngine;

namespace Atomic.Entities
{
    public abstract class MonoEntityAspect<E> : MonoBehaviour, IEntityAspect<E> where E : IEntity
    {
        public abstract void Apply(E entity);
        public abstract void Discard(E entity);
    }
}
