/*
 * Caches a sorted copy of an inventory's (item, count) pairs and rebuilds it only when the
 * inventory's Version differs from the value saved at the last build, or after a sort change
 * invalidates it. Two lists are swapped on each rebuild so no new list is allocated. Subclasses
 * choose which pairs enter the list through BuildBuffer and which slice is returned through
 * GetView.
 */
using System;
using System.Collections.Generic;

namespace Atomic.Game
{
    public class InventoryFilter<T>
    {
        private readonly Inventory<T> _inventory;

        private IComparer<T> _comparer;
        private List<KeyValuePair<T, int>> _buffer;
        private List<KeyValuePair<T, int>> _scratch;
        private int _lastVersion;
        
        public Inventory<T> Inventory => _inventory;

        public InventoryFilter(Inventory<T> inventory, IComparer<T> defaultComparer = null)
        {
            _inventory = inventory ?? throw new ArgumentNullException(nameof(inventory));
            _comparer = defaultComparer ?? Comparer<T>.Default;
            _buffer = new List<KeyValuePair<T, int>>(inventory.Count*2);
            _scratch = new List<KeyValuePair<T, int>>(inventory.Count*2);
            // Version starts at zero and is only ever incremented, so -1 forces a build on the
            // first query.
            _lastVersion = -1;
        }
        
        protected void Invalidate() => _lastVersion = -1;

        public void SetSort(IComparer<T> comparer)
        {
            _comparer = comparer ?? Comparer<T>.Default;
            Invalidate();
        }

        public void SetSort(Comparison<T> comparison)
        {
            _comparer = comparison == null ? Comparer<T>.Default : Comparer<T>.Create(comparison);
            Invalidate();
        }

        public void SetSortDefault()
        {
            _comparer = Comparer<T>.Default;
            Invalidate();
        }

        public IReadOnlyList<KeyValuePair<T, int>> GetFiltered()
        {
            if (_lastVersion != _inventory.Version)
            {
                Rebuild();
                _lastVersion = _inventory.Version;
            }

            return GetView(_buffer);
        }

        /// <summary>
        /// Counts the whole sorted list, not the slice GetView returns, so page totals come from
        /// here.
        /// </summary>
        public int GetRawCount()
        {
            EnsureBuilt();
            return _buffer.Count;
        }

        private void EnsureBuilt()
        {
            if (_lastVersion == _inventory.Version)
                return;

            Rebuild();
            _lastVersion = _inventory.Version;
        }

        /// <summary>
        /// The new list is built into the scratch list, sorted, and then swapped into the buffer.
        /// The list a caller got from GetFiltered earlier becomes the next scratch list and is
        /// cleared on the next rebuild.
        /// </summary>
        private void Rebuild()
        {
            _scratch.Clear();
            BuildBuffer(_scratch);
            // With Comparer<T>.Default and a T that has no ordering, the sort throws. List.Sort is
            // unstable, so keys the comparer treats as equal can come out in any order.
            _scratch.Sort(ComparePairs);

            (_buffer, _scratch) = (_scratch, _buffer);
        }

        /// <summary>
        /// The default copies every pair in the inventory's own enumeration order.
        /// </summary>
        protected virtual void BuildBuffer(List<KeyValuePair<T, int>> scratch)
        {
            foreach (var pair in _inventory)
                scratch.Add(pair);
        }

        /// <summary>
        /// Runs on every GetFiltered call, cached or not.
        /// </summary>
        protected virtual IReadOnlyList<KeyValuePair<T, int>> GetView(List<KeyValuePair<T, int>> fullBuffer)
            => fullBuffer;

        private int ComparePairs(KeyValuePair<T, int> a, KeyValuePair<T, int> b)
            => _comparer.Compare(a.Key, b.Key);
    }
}
