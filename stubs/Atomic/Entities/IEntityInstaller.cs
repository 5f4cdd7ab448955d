// Replacement for Atomic.Entities: installers fill an entity with values and behaviours; the entity calls the plain form.
namespace Atomic.Entities
{
    public interface IEntityInstaller
    {
        void Install(IEntity entity);
    }

    public interface IEntityInstaller<in E> : IEntityInstaller where E : IEntity
    {
        void Install(E entity);

        void IEntityInstaller.Install(IEntity entity) => Install((E)entity);
    }
}
