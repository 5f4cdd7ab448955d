// Replacement for Atomic.Entities: a typed key for an entity value; lookups go by its Id.
namespace Atomic.Entities
{
    public sealed class ValueKey<E, T> where E : IEntity
    {
        public int Id { get; }

        public ValueKey(string name)
        {
            Id = EntityNames.NameToId(name);
        }

        public static implicit operator int(ValueKey<E, T> key) => key.Id;
    }
}
