/*
 * Keeps a count per item in a dictionary and reports every change to per-item observers and to C#
 * events. Add and Remove are the only paths that change counts; the constructors, CopyFrom and
 * Clear all go through them, so every change raises the same notifications. Each change raises
 * Version, which InventoryFilter compares with its own saved value to decide whether its cached
 * list is stale. Counts stored are always positive: an item whose count would reach zero is
 * deleted, and a removal larger than the stored count is refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Atomic.Game
{
    public class Inventory<T> : IEnumerable<KeyValuePair<T, int>>
    {
        public interface IObserver
        {
            /// <summary>
            /// Receives the item's new count, or 0 when the item has just been removed.
            /// </summary>
            void OnStateChanged(int count);
        }

        /// <summary>
        /// Adding a new item or removing its last unit raises this by 2, because two notify hooks
        /// run; changing an existing count raises it by 1.
        /// </summary>
        public int Version { get; private set; }

        public event Action<T, int> OnCountChanged;
        public event Action<T, int> OnAdded;
        public event Action<T> OnRemoved;
        
        private readonly Dictionary<T, int> _items = new();
        /// <summary>
        /// Kept separate from _items, so subscriptions outlive the item being removed, re-added or
        /// cleared.
        /// </summary>
        private readonly Dictionary<T, List<IObserver>> _observers = new();

        public int Count => _items.Count;
        /// <summary>
        /// Builds a new list on each call.
        /// </summary>
        public List<T> Items => _items.Keys.ToList();

        public Inventory()
        {
        }

        /// <summary>
        /// Duplicate keys add up: (sword,2) then (sword,3) stores 5. Zero counts are skipped and
        /// negative counts throw.
        /// </summary>
        public Inventory(IEnumerable<KeyValuePair<T, int>> items)
        {
            if (items is null) throw new ArgumentNullException(nameof(items));

            foreach (var (item, count) in items)
                Add(item, count);
        }

        public Inventory(params KeyValuePair<T, int>[] items)
        {
            if (items is null) throw new ArgumentNullException(nameof(items));
            for (var i = 0; i < items.Length; i++)
            {
                var (item, count) = items[i];
                Add(item, count);
            }
        }

        public void CopyFrom(Inventory<T> source)
        {
            if (source is null) throw new ArgumentNullException(nameof(source));
            // Clearing first means observers of an item present in both inventories see 0 and then
            // the copied count.
            Clear();
            foreach (var (item, count) in source._items)
                Add(item, count);
        }

        public bool Add(T item, int range = 1)
        {
            if (item is null) throw new ArgumentNullException(nameof(item));
            if (range < 0) throw new ArgumentOutOfRangeException(nameof(range));
            // A zero amount changes nothing: it raises no event and leaves Version as it was.
            if (range == 0) return false;

            if (_items.TryGetValue(item, out var count))
            {
                count += range;
                _items[item] = count;
                NotifyAboutItemChanged(item, count);
            }
            else
            {
                _items.Add(item, range);
                // For a new item, OnAdded fires before the observers and OnCountChanged see the
                // first count.
                AddedNotify(item, range);
                NotifyAboutItemChanged(item, range);
            }

            return true;
        }
        
        protected virtual void AddedNotify(T item, int range = 1)
        {
            OnAdded?.Invoke(item, range);
            Version++;
        }

        public bool Remove(T item, int range = 1)
        {
            if (item is null) throw new ArgumentNullException(nameof(item));
            if (range < 0) throw new ArgumentOutOfRangeException(nameof(range));
            if (range == 0) return false;

            if (!_items.TryGetValue(item, out var count))
                return false;
            // Partial removals are refused: removing 5 from a count of 3 returns false and leaves
            // 3.
            if (count < range)
                return false;

            count -= range;

            if (count > 0)
            {
                _items[item] = count;
                NotifyAboutItemChanged(item, count);
            }
            else
            {
                _items.Remove(item);
                // Observers and OnCountChanged receive 0 before OnRemoved fires.
                NotifyAboutItemChanged(item, 0);
                RemovedNotify(item);
            }

            return true;
        }
        
        protected virtual void RemovedNotify(T item)
        {
            OnRemoved?.Invoke(item);
            Version++;
        }
        /// <summary>
        /// An absent item returns false for any count, even 0 or a negative one.
        /// </summary>
        public bool Has(T item, int count = 1)
        {
            if (item is null) throw new ArgumentNullException(nameof(item));
            return _items.TryGetValue(item, out var current) && current >= count;
        }
        
        public int ItemCount(T item)
        {
            if (item is null) throw new ArgumentNullException(nameof(item));
            return _items.GetValueOrDefault(item);
        }

        public void Clear()
        {
            // The snapshot is needed because Remove changes the dictionary, which would break a
            // live enumeration. Removing each item through Remove notifies listeners about every
            // item.
            var items = _items.ToArray();
            foreach (var (item, count) in items)
                Remove(item, count);
        }

        /// <summary>
        /// Returns the live dictionary, so later changes show through it.
        /// </summary>
        public IReadOnlyCollection<KeyValuePair<T, int>> GetAll() => _items;

        public void Subscribe(T item, IObserver observer)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (observer == null) throw new ArgumentNullException(nameof(observer));

            if (!_observers.TryGetValue(item, out var observers))
            {
                observers = new List<IObserver>();
                _observers.Add(item, observers);
            }

            // There is no duplicate check: an observer added twice is called twice per change and
            // needs two Unsubscribe calls.
            observers.Add(observer);
        }

        public void Unsubscribe(T item, IObserver observer)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            if (observer == null) throw new ArgumentNullException(nameof(observer));

            // Removes one occurrence; an emptied list stays in the dictionary.
            if (_observers.TryGetValue(item, out var observers))
                observers.Remove(observer);
        }

        private void NotifyAboutItemChanged(T item, int count)
        {
            if (_observers.TryGetValue(item, out var observers))
            {
                // The list is copied up front, so observers added during notification are not
                // called this round.
                var snapshot = observers.ToArray();
                for (int i = 0, n = snapshot.Length; i < n; i++)
                    snapshot[i].OnStateChanged(count);
            }
            CountChangedNotify(item, count);
        }
        
        protected virtual void CountChangedNotify(T item, int count)
        {
            // Version rises before the event, so a handler that queries an InventoryFilter gets a
            // rebuilt list.
            Version++;
            OnCountChanged?.Invoke(item, count);
        }

        public IEnumerator<KeyValuePair<T, int>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
