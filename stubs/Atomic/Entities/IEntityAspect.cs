// Replacement for Atomic.Entities: an aspect adds to an entity and takes back what it added.
namespace Atomic.Entities
{
    public interface IEntityAspect<in E> where E : IEntity
    {
        void Apply(E entity);
        void Discard(E entity);
    }
}
