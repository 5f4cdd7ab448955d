/*
 * Buckets items into square cells on the XZ plane and ignores Y. A reverse map from each item to
 * its cell lets Remove and UpdatePosition find the item without searching. Empty cells are
 * dropped. Query walks the block of cells covering the square around the radius, and DrawGizmos
 * outlines the occupied cells.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Uniform spatial hash on the XZ plane. Query yields the items of every cell the radius touches, so the
    /// caller checks the distance again.
    /// </summary>
    public sealed class EntityTargetGrid<T>
    {
        private readonly float _cellSize;
        private readonly Dictionary<Vector2Int, List<T>> _cells = new();
        /// <summary>
        /// Each item sits in at most one cell; this map and _cells stay in step because Add always
        /// removes the item first.
        /// </summary>
        private readonly Dictionary<T, Vector2Int> _cellOf = new();

        public EntityTargetGrid(float cellSize)
        {
            _cellSize = cellSize;
        }

        /// <summary>
        /// Adding an item again moves it to the cell of its new position.
        /// </summary>
        public void Add(T item, Vector3 position)
        {
            Remove(item);
            var cell = CellOf(position);
            if (!_cells.TryGetValue(cell, out var items))
                _cells[cell] = items = new List<T>();
            items.Add(item);
            _cellOf[item] = cell;
        }

        public void Remove(T item)
        {
            if (!_cellOf.Remove(item, out var cell))
                return;
            var items = _cells[cell];
            items.Remove(item);
            if (items.Count == 0)
                _cells.Remove(cell);
        }

        public void UpdatePosition(T item, Vector3 position)
        {
            // Re-adds only when the item is unknown or has crossed a cell boundary, so a move
            // inside a cell costs one lookup.
            if (!_cellOf.TryGetValue(item, out var cell) || cell != CellOf(position))
                Add(item, position);
        }

        public IEnumerable<T> Query(Vector3 position, float radius)
        {
            var min = CellOf(position - new Vector3(radius, 0f, radius));
            var max = CellOf(position + new Vector3(radius, 0f, radius));
            for (var x = min.x; x <= max.x; x++)
            for (var y = min.y; y <= max.y; y++)
                if (_cells.TryGetValue(new Vector2Int(x, y), out var items))
                    for (var i = 0; i < items.Count; i++)
                        yield return items[i];
        }

        public void DrawGizmos()
        {
            Gizmos.color = Color.green;
            foreach (var cell in _cells.Keys)
                Gizmos.DrawWireCube(new Vector3((cell.x + 0.5f) * _cellSize, 0f, (cell.y + 0.5f) * _cellSize),
                    new Vector3(_cellSize, 0f, _cellSize));
        }

        /// <summary>
        /// Floor rather than truncation maps negative coordinates correctly: with cell size 10, x =
        /// -3 falls in cell -1 and x = 3 in cell 0.
        /// </summary>
        private Vector2Int CellOf(Vector3 position)
            => new(Mathf.FloorToInt(position.x / _cellSize), Mathf.FloorToInt(position.z / _cellSize));
    }
}
