// Replacement for Atomic.Entities: the Disable phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityDisable : IEntityBehaviour
    {
        void Disable(IEntity entity);
    }

    public interface IEntityDisable<in E> : IEntityDisable where E : IEntity
    {
        void Disable(E entity);

        void IEntityDisable.Disable(IEntity entity) => Disable((E)entity);
    }
}
