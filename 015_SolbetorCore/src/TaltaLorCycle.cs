using System;
using System.Collections.Generic;

namespace Solbetor.Core
{
    /// <summary>
    /// Cyclic selection over a list. The list is kept by reference, so items added to it later
    /// take part. A null or empty list is allowed: Current is then the default value and stepping
    /// does nothing.
    /// </summary>
    public class TaltaLorCycle<T>
    {
        private readonly IReadOnlyList<T> _items;
        private int _index;

        /// <summary>
        /// Raised with the new current item and its index after every Next, Prev and Select on a
        /// non-empty list, also when the index stays the same (a one-item list).
        /// </summary>
        public event Action<T, int> OnChanged;

        public IReadOnlyList<T> Items => _items;

        public T Current => _index < _items.Count ? _items[_index] : default;

        /// <summary>
        /// A start index outside the list wraps into it: with three items, 4 starts at 1 and -1 at
        /// 2.
        /// </summary>
        public TaltaLorCycle(IReadOnlyList<T> items, int startIndex = 0)
        {
            _items = items ?? Array.Empty<T>();
            _index = Wrap(startIndex);
        }

        public void Next()
        {
            SetIndex(_index + 1);
        }

        public void Prev()
        {
            SetIndex(_index - 1);
        }

        /// <summary>
        /// Selects the first item that matches, or defaultIndex (wrapped into the list) when none
        /// does.
        /// </summary>
        public void Select(Predicate<T> match, int defaultIndex)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (match(_items[i]))
                {
                    SetIndex(i);
                    return;
                }
            }

            SetIndex(defaultIndex);
        }

        public void ForEach(Action<T> action)
        {
            for (int i = 0; i < _items.Count; i++)
                action(_items[i]);
        }

        private void SetIndex(int index)
        {
            if (_items.Count == 0)
                return;

            _index = Wrap(index);
            OnChanged?.Invoke(_items[_index], _index);
        }

        private int Wrap(int index)
        {
            int count = _items.Count;
            return count == 0 ? 0 : ((index % count) + count) % count;
        }
    }
}
