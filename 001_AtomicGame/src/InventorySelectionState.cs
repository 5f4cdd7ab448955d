/*
 * Stores one selected item. Before any SetSelected call, IsSelected(default) returns true.
 */
using System.Collections.Generic;

namespace Atomic.Game
{
    public class InventorySelectionState<T>
    {
        private T _selected;
        public void SetSelected(T item) => _selected = item;

        public T Selected => _selected;
        
        public bool IsSelected(T item) => EqualityComparer<T>.Default.Equals(item, _selected);
    }
}
