// Replacement for Atomic.Entities: the Init phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityInit : IEntityBehaviour
    {
        void Init(IEntity entity);
    }

    public interface IEntityInit<in E> : IEntityInit where E : IEntity
    {
        void Init(E entity);

        void IEntityInit.Init(IEntity entity) => Init((E)entity);
    }
}
