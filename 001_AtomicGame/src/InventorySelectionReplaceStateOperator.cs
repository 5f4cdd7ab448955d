/*
 * Holds a single value: Add overwrites it, Remove resets to default whatever value is passed, and
 * default counts as empty.
 */
using System.Collections.Generic;

namespace Atomic.Game
{
    public class InventorySelectionReplaceStateOperator<T> : IInventorySelectionStateOperator<T>
    {
        public T Add(T current, T value)
            => value;

        public T Remove(T current, T value)
            => default;

        public bool Has(T current, T value)
            => EqualityComparer<T>.Default.Equals(current, value);

        public bool IsEmpty(T state)
            => EqualityComparer<T>.Default.Equals(state, default);
    }
}
