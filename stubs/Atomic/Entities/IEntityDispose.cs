// Replacement for Atomic.Entities: the Dispose phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityDispose : IEntityBehaviour
    {
        void Dispose(IEntity entity);
    }

    public interface IEntityDispose<in E> : IEntityDispose where E : IEntity
    {
        void Dispose(E entity);

        void IEntityDispose.Dispose(IEntity entity) => Dispose((E)entity);
    }
}
