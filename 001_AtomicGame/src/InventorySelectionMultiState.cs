/*
 * Holds a set of selected items with no duplicates, so selecting twice has no further effect.
 */
using System.Collections.Generic;

namespace Atomic.Game
{
    public class InventorySelectionMultiState<T>
    {
        private readonly HashSet<T> _selected = new();

        public void Select(T item)   => _selected.Add(item);
        public void Deselect(T item) => _selected.Remove(item);

        public void Toggle(T item)
        {
            // HashSet.Add returns false if the item is already present, and the toggle then
            // removes it.
            if (_selected.Add(item) == false)
                _selected.Remove(item);
        }

        public void Clear() => _selected.Clear();

        public bool IsSelected(T item)
            => _selected.Contains(item);

        /// <summary>
        /// Exposes the live set, so later changes show through it.
        /// </summary>
        public IReadOnlyCollection<T> Selected => _selected;
    }
}
