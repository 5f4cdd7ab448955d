using System;
using System.Collections;
using System.Collections.Generic;

namespace Solbetor.Common.Module
{
    /// <summary>
    /// A collection of items organized by enum keys where each key position can
    /// either be empty or contain an item. On a single slot basis, it operates
    /// a similar fashion as a Dictionary does in that it only accepts unique key
    /// mapping. However in this implementation each key can only contain one
    /// item and the number of keys are predefined by the generic enum type T,
    /// similar to an array. This however means we are a limited in add-on
    /// methods compared to an actual list and therefore run the risk of going
    /// fully against the grain.
    /// </summary>
    public sealed class Equipment<E, T> : IEnumerable<KeyValuePair<E, T>>
        where E : Enum, IConvertible
    {
        /// <summary>
        /// Enum.GetValues yields values sorted by numeric value; entry i here is taken as the key
        /// of slot i by Clear and the enumerator.
        /// </summary>
        private static readonly E[] sEnum = (E[])System.Enum.GetValues(typeof(E));

        private static readonly EqualityComparer<T> sEqualityComparer = EqualityComparer<T>.Default;

        private readonly Slot[] _slots;
        
        private int _count;

        public static IReadOnlyList<E> Enum => sEnum;

        public int Capacity => _slots.Length;

        public int Count => _count;

        /// <summary>
        /// Fires whenever an item is added.
        /// </summary>
        public event Action<E, T> OnAdded;

        /// <summary>
        /// Fires whenever an item is removed.
        /// </summary>
        public event Action<E, T> OnRemoved;

        /// <summary>
        /// Fires whenever an item is added/changed/removed.
        /// Arg 1 - Enum key.
        /// Arg 2 - Item value at the key. Null when slot is empty.
        /// Arg 3 - true when slot is occupied. False when not.
        /// </summary>
        public event Action<E, T, bool> OnChanged;

        /// <summary>
        /// Creates a collection from the provided items with each Key/Value
        /// pair added to its slot.
        /// </summary>
        public Equipment(IEnumerable<KeyValuePair<E, T>> items) : this() { if (items == null) { throw new ArgumentNullException(nameof(items)); } foreach (var pair in items) { Add(pair); } }

        /// <summary>
        /// A repeated key makes Add return false, so the first item for each key wins and later
        /// ones are skipped; a null value throws.
        /// </summary>
        public Equipment(params KeyValuePair<E, T>[] items) : this() { if (items == null) { throw new ArgumentNullException(nameof(items)); } for (int i = 0, len = items.Length; i < len; ++i) { Add(items[i]); } }

        private readonly Dictionary<E, List<IObserver>> observers = new Dictionary<E, List<IObserver>>();

        /// <summary>
        /// Create a empty collection.
        /// </summary>
        public Equipment()
        {
            // Capacity is fixed to the number of enum values, and every slot starts unoccupied.
            var enumCount = sEnum.Length;

            _slots = new Slot[enumCount];

            for (int i = 0; i < enumCount; ++i)
            {
                _slots[i] = default;
            }
        }

        /// <summary>
        /// Get the value of a slot.
        /// Returns: Value of the slot.
        /// Throws: Exception when slot is empty.
        /// </summary>
        public T Get(E key)
        {
            ref var slot = ref GetSlot(key);

            if (!slot.occupied)
            {
                throw new Exception($"Slot {key} is empty");
            }

            return slot.value;
        }

        /// <summary>
        /// Try get the value of a slot.
        /// Returns: True when the slot is occupied, value will then be set.
        /// False when the slot is empty. In that case value will be set to null.
        /// </summary>
        public bool TryGet(E key, out T value)
        {
            ref var slot = ref GetSlot(key);

            if (slot.occupied)
            {
                value = slot.value;
                return true;
            }

            // default(T) is null only for reference types; check the return value instead.
            value = default;
            return false;
        }
                /// <summary>
        /// Add a value to a free slot.
        /// Returns: True when added, false if already occupied.
        /// Throws: ArgumentNullException when passing a empty value.
        /// Use the Remove method to empty a slot and avoid this exception.
        /// </summary>
        public bool Add(KeyValuePair<E, T> item) { var (key, value) = item; return Add(key, value); }

        public bool Add(E key, T value)
        {
            // For a non-nullable value type T this comparison is never true, so values such as 0
            // can be stored.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            ref var slot = ref GetSlot(key);

            if (slot.occupied)
            {
                return false;
            }

            // Slot state and count are updated before any callback, so listeners reading the
            // container see the new contents.
            slot.value = value;
            slot.occupied = true;

            ++_count;

            // Per-slot observers run first, then OnChanged, then OnAdded.
            NotifyAboutSlotChanged(key, value, true);

            OnAdded?.Invoke(key, value);

            return true;
        }

        /// <summary>
        /// Remove the value from a slot leaving it unoccupied.
        /// Returns: True when emptied, false if already unoccupied.
        /// </summary>
        public bool Remove(E key) { return Remove(key, out _); }

        /// <summary>
        /// Remove the value from a slot leaving it unoccupied.
        /// Value will be set to null when operation succeeds or if
        /// already unoccupied.
        /// Returns: True when emptied, false if already unoccupied.
        /// </summary>
        public bool Remove(E key, out T value)
        {
            ref var slot = ref GetSlot(key);

            if (!slot.occupied)
            {
                value = default;
                return false;
            }

            // Captured before the slot is cleared, so both the caller and OnRemoved get the
            // removed item.
            value = slot.value;

            slot.value = default;
            slot.occupied = false;

            --_count;

            // Observers and OnChanged receive default as the value of an emptied slot.
            NotifyAboutSlotChanged(key, default, false);

            OnRemoved?.Invoke(key, value);

            return true;
        }

        /// <summary>
        /// Returns: True when the slot is empty.
        /// </summary>
        public bool IsFree(E key) { return !GetSlot(key).occupied; }

        /// <summary>
        /// Returns: True when the slot is occupied.
        /// </summary>
        public bool IsOccupied(E key) { return GetSlot(key).occupied; }

        /// <summary>
        /// Empties the slot if occupied and assign a value.
        /// Throws: ArgumentNullException when passing a empty value.
        /// Use the Remove method to empty a slot and avoid this exception.
        /// </summary>
        public void Set(E key, T value) { Set(key, value, out _); }

        public void Set(E key, T value, out T previous)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            ref var slot = ref GetSlot(key);

            if (slot.occupied)
            {
                previous = slot.value;

                // Compared with EqualityComparer<T>.Default. An equal value keeps the stored
                // instance and raises nothing, though previous is still reported. Replacing an
                // item raises only change notifications, not OnRemoved or OnAdded.
                if (!sEqualityComparer.Equals(previous, value))
                {
                    slot.value = value;
                    NotifyAboutSlotChanged(key, value, true);
                }
            }
            else
            {
                previous = default;
                slot.value = value;
                slot.occupied = true;

                ++_count;

                NotifyAboutSlotChanged(key, value, true);

                OnAdded?.Invoke(key, value);
            }

        }

        /// <summary>
        /// Removes all items in the collection.
        /// </summary>
        public bool Clear()
        {
            // Returns false without notifying anyone when nothing is stored.
            if (_count == 0)
            {
                return false;
            }

            for (int i = 0, len = _slots.Length; i < len; ++i)
            {
                ref var slot = ref _slots[i];

                if (slot.occupied)
                {
                    slot.value = default;
                    slot.occupied = false;

                    --_count;

                    var key = sEnum[i];

                    // Each emptied slot is reported through the per-slot observers and OnChanged;
                    // OnRemoved is not raised here.
                    NotifyAboutSlotChanged(key, default, false);
                }
            }

            return true;
        }

        public IEnumerator<KeyValuePair<E, T>> GetEnumerator() { return new Enumerator(this); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #region Privates
        private ref Slot GetSlot(E key)
        {
            // The enum value itself is the slot index, so E's values must run from 0 to Capacity-1
            // without gaps; any other value throws IndexOutOfRangeException.
            var index = key.ToInt32(null);
            return ref _slots[index];
        }

        /// <summary>
        /// The occupied flag tells an empty slot apart from one holding default(T).
        /// </summary>
        private struct Slot
        {
            public T value;
            public bool occupied;
        }


        // Callbacks
        // ---------------------------------------------------------------------
        public interface IObserver
        {
            void OnStateChanged(bool occupied, [JetBrains.Annotations.CanBeNull] T value);
        }

        /// <summary>
        /// Subscribe to events on a slot. At most once per slot in a container
        /// can the provided observer be subscribed.
        /// </summary>
        public void Subscribe(E key, IObserver observer)
        {
            if (observer == null)
            {
                throw new ArgumentNullException(nameof(observer));
            }

            if (!observers.TryGetValue(key, out var list))
            {
                list = new List<IObserver>();
                observers.Add(key, list);
            }

            // Observers for a key are notified in subscription order; the list for a key is
            // created on first use.
            list.Add(observer);
        }

        /// <summary>
        /// Unsubscribe from events on a slot.
        /// </summary>
        public void Unsubscribe(E key, IObserver observer)
        {
            if (observer == null)
            {
                throw new ArgumentNullException(nameof(observer));
            }

            if (observers.TryGetValue(key, out var list))
            {
                // Removes the first matching entry only; an unknown key or observer is ignored.
                list.Remove(observer);
            }
        }

        private void NotifyAboutSlotChanged(E key, T value, bool occupied)
        {
            if (observers.TryGetValue(key, out var list))
            {
                var snapshot = list.ToArray();
                for (int i = 0, c = snapshot.Length; i < c; ++i)
                {
                    snapshot[i].OnStateChanged(occupied, value);
                }
            }

            OnChanged?.Invoke(key, value, occupied);
        }
        
        /// <summary>
        /// Enumerator for the collection.
        /// </summary>
        private struct Enumerator : IEnumerator<KeyValuePair<E, T>>
        {

            readonly Equipment<E, T> _equipment;

            KeyValuePair<E, T> _current;
            int _index;

            public KeyValuePair<E, T> Current => _current;

            object IEnumerator.Current => _current;

            public Enumerator(Equipment<E, T> equipment)
            {
                _equipment = equipment;
                _current = default;
                // Starting at -1 lets the first MoveNext advance to slot 0.
                _index = -1;
            }

            /// <summary>
            /// Yields only occupied slots, in slot index order, reading the live slot array rather
            /// than a snapshot.
            /// </summary>
            public bool MoveNext()
            {
                // Once past the last slot every further call returns false until Reset.
                while (++_index < _equipment.Capacity)
                {
                    var slot = _equipment._slots[_index];

                    if (slot.occupied)
                    {
                        var key = sEnum[_index];

                        _current = new KeyValuePair<E, T>(key, slot.value);

                        return true;
                    }
                }

                return false;
            }

            public void Reset()
            {
                _current = default;
                _index = -1;
            }

            public void Dispose() {}
        }
                #endregion
    }
}
