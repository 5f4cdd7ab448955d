// Replacement for Atomic.Entities: the Enable phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityEnable : IEntityBehaviour
    {
        void Enable(IEntity entity);
    }

    public interface IEntityEnable<in E> : IEntityEnable where E : IEntity
    {
        void Enable(E entity);

        void IEntityEnable.Enable(IEntity entity) => Enable((E)entity);
    }
}
