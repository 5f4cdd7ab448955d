// Replacement for Atomic.Entities: the Gizmos phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityGizmos : IEntityBehaviour
    {
        void DrawGizmos(IEntity entity);
    }

    public interface IEntityGizmos<in E> : IEntityGizmos where E : IEntity
    {
        void DrawGizmos(E entity);

        void IEntityGizmos.DrawGizmos(IEntity entity) => DrawGizmos((E)entity);
    }
}
