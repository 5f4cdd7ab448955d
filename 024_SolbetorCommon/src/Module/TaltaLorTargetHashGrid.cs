/*
 * Spatial hash that files targets into square cells on the XZ plane, so nearby targets can be
 * found without scanning them all. Each cell key is the x and z position divided by the cell size
 * and floored. A cell's list exists only while it holds a target. The grid does not track
 * positions itself: callers keep the key returned by Add and pass it back to Remove and Move when
 * the target changes cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Common.Module
{
    public sealed class TaltaLorTargetHashGrid
    {
        private readonly float _cellSize;
        private readonly Dictionary<Vector2Int, List<ITaltaLorTarget>> _cells = new Dictionary<Vector2Int, List<ITaltaLorTarget>>();

        public TaltaLorTargetHashGrid(float cellSize)
        {
            _cellSize = cellSize;
        }

        /// <summary>
        /// Does not check for duplicates, so adding the same target twice lists it twice.
        /// </summary>
        public Vector2Int Add(ITaltaLorTarget target)
        {
            Vector2Int key = GetKey(target.Transform.position);
            if (!_cells.TryGetValue(key, out List<ITaltaLorTarget> list))
            {
                list = new List<ITaltaLorTarget>(8);
                _cells[key] = list;
            }
            list.Add(target);
            return key;
        }

        public void Remove(ITaltaLorTarget target, Vector2Int key)
        {
            if (_cells.TryGetValue(key, out List<ITaltaLorTarget> list))
            {
                list.Remove(target);
                if (list.Count == 0) _cells.Remove(key);
            }
        }

        /// <summary>
        /// If the target was not in the from cell, it is still added to the to cell.
        /// </summary>
        public void Move(ITaltaLorTarget target, Vector2Int from, Vector2Int to)
        {
            if (from == to) return;
            Remove(target, from);

            if (!_cells.TryGetValue(to, out List<ITaltaLorTarget> list))
            {
                list = new List<ITaltaLorTarget>(8);
                _cells[to] = list;
            }
            list.Add(target);
        }

        /// <summary>
        /// Returns every target in the square block of cells covering origin ± radius, so results
        /// can lie outside the circle and callers must filter them. With cell size 5, origin (7, 0,
        /// 3) and radius 4, keys run from (0, -1) to (2, 1), which is nine cells.
        /// </summary>
        public IEnumerable<ITaltaLorTarget> Query(Vector3 origin, float radius)
        {
            Vector2Int min = GetKey(origin - Vector3.one * radius);
            Vector2Int max = GetKey(origin + Vector3.one * radius);

            for (int x = min.x; x <= max.x; x++)
                for (int y = min.y; y <= max.y; y++)
                    if (_cells.TryGetValue(new Vector2Int(x, y), out var list))
                        for (int i = 0; i < list.Count; i++)
                            yield return list[i];
        }

        /// <summary>
        /// Height is ignored. Flooring keeps negative positions apart from zero: with cell size 5,
        /// x = -0.5 gives -1, not 0.
        /// </summary>
        public Vector2Int GetKey(Vector3 pos) => new Vector2Int(
            Mathf.FloorToInt(pos.x / _cellSize),
            Mathf.FloorToInt(pos.z / _cellSize)
        );

        public IEnumerable<Vector2Int> GetAllCellKeys()
        {
            foreach (var keys in _cells.Keys)
            {
                yield return keys;
            }
        }

        public IEnumerable<ITaltaLorTarget> GetTargetsInCell(Vector2Int key)
        {
            if (_cells.TryGetValue(key, out var targets))
            {
                foreach (var target in targets)
                {
                    yield return target;
                }
            }
        }
    }
}
