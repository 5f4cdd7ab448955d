/*
 * Binary min-heap over an array: the entry with the lowest float priority is dequeued first, and
 * equal priorities leave in no fixed order. A queued priority cannot be changed, so AStarPlanner
 * enqueues a node again and skips the stale copy.
 */
using System;

namespace Modules.GOAP
{
    internal sealed class PriorityQueue<T>
    {
        private struct Entry
        {
            public T item;
            public float priority;
        }

        private Entry[] _heap;
        private int _count;

        public int Count => _count;

        /// <summary>
        /// Capacity must be at least 1. The array doubles when full, for example from 4 to 8 on the
        /// fifth Enqueue.
        /// </summary>
        public PriorityQueue(int capacity = 4)
        {
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(capacity));
            }

            _heap = new Entry[capacity];
        }

        public void Clear()
        {
            _count = 0;
        }

        /// <summary>
        /// Writes into the first free slot and sifts the entry up, so each insert costs time
        /// proportional to the heap height.
        /// </summary>
        public void Enqueue(T item, float priority)
        {
            EnsureCapacity();

            var index = _count++;
            _heap[index] = new Entry { item = item, priority = priority };
            MoveUp(index);
        }

        /// <summary>
        /// Takes the root, moves the last entry into its place and sifts that entry down. Throws
        /// when the queue is empty.
        /// </summary>
        public T Dequeue()
        {
            if (_count == 0)
            {
                throw new InvalidOperationException("PriorityQueue is empty");
            }

            var root = _heap[0].item;
            _count--;

            if (_count > 0)
            {
                _heap[0] = _heap[_count];
                MoveDown(0);
            }

            return root;
        }

        public T Peek()
        {
            if (_count == 0)
            {
                throw new InvalidOperationException("PriorityQueue is empty");
            }

            return _heap[0].item;
        }

        private void EnsureCapacity()
        {
            if (_count < _heap.Length)
            {
                return;
            }

            var newCapacity = _heap.Length == 0 ? 4 : _heap.Length * 2;
            Array.Resize(ref _heap, newCapacity);
        }

        /// <summary>
        /// Moves an element up the heap to restore the heap property.
        /// </summary>
        /// <param name="index">The index of the element to move up.</param>
        private void MoveUp(int index)
        {
            while (index > 0)
            {
                // The parent of index i is (i - 1) / 2: index 5 goes to 2, and index 2 goes to 0.
                // The loop stops on equal priority, so a new entry never passes an equal one above
                // it.
                var parent = (index - 1) >> 1;
                if (_heap[parent].priority <= _heap[index].priority)
                {
                    break;
                }

                Swap(index, parent);
                index = parent;
            }
        }

        /// <summary>
        /// Moves an element down the heap to restore the heap property.
        /// </summary>
        /// <param name="index">The index of the element to move down.</param>
        private void MoveDown(int index)
        {
            while (true)
            {
                // The children of index i are 2i + 1 and 2i + 2: index 1 has children 3 and 4.
                var left = (index << 1) + 1;
                if (left >= _count)
                {
                    return;
                }

                var right = left + 1;
                // The right child is chosen only when strictly lower, so ties go to the left.
                var smallest = (right < _count && _heap[right].priority < _heap[left].priority) ? right : left;

                if (_heap[index].priority <= _heap[smallest].priority)
                {
                    return;
                }

                Swap(index, smallest);
                index = smallest;
            }
        }

        /// <summary>
        /// Swaps two elements in the heap.
        /// </summary>
        /// <param name="a">The index of the first element.</param>
        /// <param name="b">The index of the second element.</param>
        private void Swap(int a, int b)
        {
            var temp = _heap[a];
            _heap[a] = _heap[b];
            _heap[b] = temp;
        }

        /// <summary>
        /// Works like Dequeue, but an empty queue returns false and a default item instead of
        /// throwing.
        /// </summary>
        public bool TryDequeue(out T item)
        {
            if (_count == 0)
            {
                item = default;
                return false;
            }

            item = _heap[0].item;
            _count--;

            if (_count > 0)
            {
                _heap[0] = _heap[_count];
                MoveDown(0);
            }

            return true;
        }
    }
}
