/*
 * Treats a flags enum as a bit set through its int value. Add ORs bits in, Remove clears them, and
 * Has is true if any bit overlaps: state 0b011 with value 0b110 gives true. Zero means empty.
 */
using System;

namespace Atomic.Game
{
    public class InventorySelectionFlagsStateOperator<T> : IInventorySelectionStateOperator<T> 
        where T : struct, Enum
    {
        private static int ToInt(T value) => Convert.ToInt32(value);

        private static T FromInt(int value)
            => (T)Enum.ToObject(typeof(T), value);

        public T Add(T current, T value)
            => FromInt(ToInt(current) | ToInt(value));

        public T Remove(T current, T value)
            => FromInt(ToInt(current) & ~ToInt(value));

        public bool Has(T current, T value)
            => (ToInt(current) & ToInt(value)) != 0;

        public bool IsEmpty(T state)
            => ToInt(state) == 0;
    }
}
