// Replacement for Atomic.Entities: the LateTick phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityLateTick : IEntityBehaviour
    {
        void LateTick(IEntity entity, float deltaTime);
    }

    public interface IEntityLateTick<in E> : IEntityLateTick where E : IEntity
    {
        void LateTick(E entity, float deltaTime);

        void IEntityLateTick.LateTick(IEntity entity, float deltaTime) => LateTick((E)entity, deltaTime);
    }
}
