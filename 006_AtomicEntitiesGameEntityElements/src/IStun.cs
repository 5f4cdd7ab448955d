/*
 * Stun state that can be set directly and read as a condition.
 */
using Atomic.Elements;

namespace AtomicEntities.GameEntity.Elements
{
    public interface IStun : ICondition
    {
        bool IsStunned { get; }
        void SetStun(bool value);
    }
}
