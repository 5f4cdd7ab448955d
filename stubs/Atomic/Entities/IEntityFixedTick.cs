// Replacement for Atomic.Entities: the FixedTick phase; the entity calls the plain form, the typed form forwards to it.
namespace Atomic.Entities
{
    public interface IEntityFixedTick : IEntityBehaviour
    {
        void FixedTick(IEntity entity, float deltaTime);
    }

    public interface IEntityFixedTick<in E> : IEntityFixedTick where E : IEntity
    {
        void FixedTick(E entity, float deltaTime);

        void IEntityFixedTick.FixedTick(IEntity entity, float deltaTime) => FixedTick((E)entity, deltaTime);
    }
}
