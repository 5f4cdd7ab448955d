// Replacement for Atomic.Entities: the Tick phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityTick : IEntityBehaviour
    {
        void Tick(IEntity entity, float deltaTime);
    }

    public interface IEntityTick<in E> : IEntityTick where E : IEntity
    {
        void Tick(E entity, float deltaTime);

        void IEntityTick.Tick(IEntity entity, float deltaTime) => Tick((E)entity, deltaTime);
    }
}
