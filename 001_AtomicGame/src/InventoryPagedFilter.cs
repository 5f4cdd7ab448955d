/*
 * Adds paging on top of the sorted, cached list: GetView returns at most PageSize pairs starting
 * at Offset. Offset counts items, not pages. The page slice is recomputed on each GetFiltered
 * call, so changing the offset or page size needs no rebuild.
 */
using System;
using System.Collections.Generic;

namespace Atomic.Game
{
    public class InventoryPagedFilter<T> : InventoryFilter<T>
    {
        private int _offset;
        private int _pageSize;

        private readonly List<KeyValuePair<T, int>> _view;

        public InventoryPagedFilter(Inventory<T> inventory, IComparer<T> defaultComparer = null, int pageSize = 24)
            : base(inventory, defaultComparer)
        {
            _pageSize = Math.Max(1, pageSize);
            _view = new List<KeyValuePair<T, int>>(pageSize);
        }

        public void SetPageSize(int pageSize) => _pageSize = Math.Max(1, pageSize);

        /// <summary>
        /// Only the lower bound is enforced; an offset past the end gives an empty page.
        /// </summary>
        public void SetOffset(int offset) => _offset = Math.Max(0, offset);

        public void MoveOffset(int delta) => _offset = Math.Max(0, _offset + delta);

        public int  Offset   => _offset;
        public int  PageSize => _pageSize;

        public int GetTotalCount() => GetRawCount();

        /// <summary>
        /// With 30 items and a page size of 24 this gives ceil(1.25) = 2 pages; with 0 items it
        /// gives 0.
        /// </summary>
        public int GetPageCount()
            => (int)Math.Ceiling((float)GetTotalCount() / _pageSize);

        /// <summary>
        /// With 30 items, page size 24 and offset 24, start is 24 and end is min(48, 30) = 30, so 6
        /// pairs come back. The same _view list instance is returned on every call.
        /// </summary>
        protected override IReadOnlyList<KeyValuePair<T, int>> GetView(List<KeyValuePair<T, int>> fullBuffer)
        {
            _view.Clear();

            if (fullBuffer.Count == 0)
                return _view;

            int start = Math.Min(_offset, fullBuffer.Count);
            int end   = Math.Min(start + _pageSize, fullBuffer.Count);

            for (int i = start; i < end; i++)
                _view.Add(fullBuffer[i]);

            return _view;
        }
    }
}
