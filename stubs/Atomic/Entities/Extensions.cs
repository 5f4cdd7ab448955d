// Replacement for Atomic.Entities: reading a value by its typed key, and running one installer on an entity.
namespace Atomic.Entities
{
    public static class Extensions
    {
        public static T GetValue<E, T>(this E entity, ValueKey<E, T> key) where E : IEntity => entity.GetValue<T>(key.Id);

        public static void Install<E>(this E entity, IEntityInstaller<E> installer) where E : IEntity => installer.Install(entity);
    }
}
