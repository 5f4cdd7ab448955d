// Replacement for Atomic.Entities: the older names of the scene entity classes (SceneEntity*), the same as the Mono* ones.
namespace Atomic.Entities
{
    public class SceneEntity : MonoEntity
    {
    }

    public abstract class SceneEntityInstaller<E> : MonoEntityInstaller<E> where E : IEntity
    {
    }

    public abstract class SceneEntityAspect<E> : MonoEntityAspect<E> where E : IEntity
    {
    }

    public class SceneEntityPool<E, T> : MonoEntityPool<E, T> where E : IEntity where T : SceneEntity, E
    {
    }

    public class SceneEntityProxy<T> : MonoEntityProxy<T> where T : SceneEntity
    {
    }
}
