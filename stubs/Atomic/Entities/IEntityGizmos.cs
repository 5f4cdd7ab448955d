// Replacement for Atomic.Entities: the Gizmos phase, an editor-only one: the game implements it, nothing here calls it.
namespace Atomic.Entities
{
    public interface IEntityGizmos<in E> : IEntityBehaviour where E : IEntity
    {
        void DrawGizmos(E entity);
    }
}
