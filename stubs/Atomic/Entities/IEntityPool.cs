// Replacement for Atomic.Entities: a pool that hands out entities and takes them back.
namespace Atomic.Entities
{
    public interface IEntityPool<E> where E : IEntity
    {
        E Rent();
        void Return(E entity);
    }
}
