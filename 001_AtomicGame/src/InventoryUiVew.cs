/*
 * Builds a Columns x Rows grid of slots from a prefab and moves a cursor over the non-empty ones.
 * The cursor is stored as _x/_y, and Index maps it row by row into _slots. MoveCursor walks in
 * straight lines, skips empty slots, and reports when the cursor leaves an edge, so the caller can
 * pass focus on. SetFocus saves the index when focus is lost and restores it when focus returns.
 * ValidateSelection keeps the cursor on a non-empty slot after any change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Atomic.Game
{
    public class InventoryUiVew : MonoBehaviour
    {
        /// <summary>
        /// Pairs the requested direction with its outcome.
        /// </summary>
        public struct CursorMoveResult
        {
            public CursorDirection Direction;
            public MoveResultType Result;
        
            public bool Moved => Result == MoveResultType.Moved;

            public CursorMoveResult(CursorDirection direction, MoveResultType result)
            {
                Direction = direction;
                Result = result;
            }
        }

        public enum CursorDirection
        {
            None = 0,
            Left = 1,
            Right = 2,
            Up = 3,
            Down = 4,
        }

        /// <summary>
        /// The Exit values tell the caller that the cursor ran off that side of the grid.
        /// </summary>
        public enum MoveResultType
        {
            Moved,
            Blocked,
            ExitLeft,
            ExitRight,
            ExitUp,
            ExitDown,
        }
        
        [Header("Common")]
        [SerializeField] private bool _buildOnAwake;
        [SerializeField] private bool _hasFocus;
        
        [Header("Dependencies")]
        [SerializeField] private InventoryUiGrid _grid;
        [SerializeField] private Image _focus;
        
        [Header("Grid Settings")]
        [SerializeField] private InventoryUiSettings _settings;
        
        [Header("Links")]
        [SerializeField] private InventoryUiSlot _slotPrefab;

        private readonly List<InventoryUiSlot> _slots = new();

        private int _x;
        private int _y;
        /// <summary>
        /// -1 means nothing has been saved yet.
        /// </summary>
        private int _savedIndex = -1;
        private InventoryUiSlot _currentSlot;

        public List<InventoryUiSlot> Slots  => _slots;
        public bool     IsEmpty(int index) => _slots[index].IsEmpty();
        public bool     IsNotEmpty(int index) => _slots[index].IsNotEmpty();
        public InventoryUiSlot CurrentSlot => _currentSlot;
        /// <summary>
        /// Clamped to at least 1 so the index math and TrySetPositionFromIndex never divide by
        /// zero.
        /// </summary>
        public int      Columns    => Mathf.Max(1, _settings.columns);
        public int      Rows       => Mathf.Max(1, _settings.rows);
        /// <summary>
        /// Row by row: with 4 columns, x=1 and y=2 give index 9.
        /// </summary>
        public int      Index      => _y * Columns + _x;
        public bool     HasFocus   => _hasFocus;

        private void Awake()
        {
            if (_buildOnAwake)
                RebuildSlots();
        }
        
        public void ClearSlots()
        {
            foreach (var slot in _slots)
                slot.Clear();
        }
        
        public void SetSettings(InventoryUiSettings settings)
        {
            _settings.CopyFrom(settings);
            RebuildSlots();
        }

        /// <summary>
        /// Destroys every child of the grid transform, not only tracked slots, then creates
        /// Columns*Rows slots. The grid relies on this count. Unity's Destroy runs at the end of
        /// the frame, so the old children stay in the hierarchy until then.
        /// </summary>
        private void RebuildSlots()
        {
            var container = _grid.transform;

            for (int i = container.childCount - 1; i >= 0; i--)
                Destroy(container.GetChild(i).gameObject);
            _slots.Clear();

            int total = Columns * Rows;
            for (int i = 0; i < total; i++)
            {
                var slot = Instantiate(_slotPrefab, container);
                slot.name = $"Slot_{i}";
                _slots.Add(slot);
            }

            // Sends the settings to the grid so its column count matches the slots just created.
            _grid.SetSettings(_settings);
        }

        public void SetFocus(bool hasFocus)
        {
            _hasFocus = hasFocus;
            _focus.enabled = _hasFocus;

            // The index is saved before the cursor is hidden. ValidateSelection then leaves the
            // cursor hidden, because UpdateSelection does nothing without focus.
            if (hasFocus == false)
            {
                if (_currentSlot)
                {
                    _savedIndex = Index;
                    _currentSlot.CursorActive = false;
                }

                ValidateSelection();
                return;
            }

            // Restores the saved index when it is inside the slot list; otherwise the cursor
            // starts at (0,0) and ValidateSelection moves it to a filled slot.
            if (TrySetPositionFromIndex(_savedIndex) == false)
            {
                _x = 0;
                _y = 0;
            }

            ValidateSelection();
        }
        
        public CursorMoveResult MoveCursor(CursorDirection dir)
        {
            // A zero step could never leave the grid, so None is rejected first.
            if (dir == CursorDirection.None)
                return new CursorMoveResult(dir, MoveResultType.Blocked);

            // In an empty grid, left and right report an exit so sideways navigation can leave; up
            // and down are blocked.
            if (HasAnyItems() == false)
            {
                ValidateSelection();
                return dir switch
                {
                    CursorDirection.Left  => new CursorMoveResult(dir, MoveResultType.ExitLeft),
                    CursorDirection.Right => new CursorMoveResult(dir, MoveResultType.ExitRight),
                    CursorDirection.Up    => new CursorMoveResult(dir, MoveResultType.Blocked),
                    CursorDirection.Down  => new CursorMoveResult(dir, MoveResultType.Blocked),
                    _                     => new CursorMoveResult(dir, MoveResultType.Blocked),
                };
            }

            var d = DirectionToDelta(dir);

            int tx = _x;
            int ty = _y;

            // Steps one cell at a time in the chosen direction until it reaches a filled slot or
            // an edge. Example with 4 columns: from (0,0) moving Right with slots 1 and 2 empty
            // and slot 3 filled, the cursor lands on (3,0). If slot 3 is empty too, x=4 is outside
            // the grid and the result is ExitRight.
            while (true)
            {
                tx += d.x;
                ty += d.y;

                if (IsInside(tx, ty) == false)
                {
                    ValidateSelection();
                    return dir switch
                    {
                        CursorDirection.Left  => new CursorMoveResult(dir, MoveResultType.ExitLeft),
                        CursorDirection.Right => new CursorMoveResult(dir, MoveResultType.ExitRight),
                        CursorDirection.Up    => new CursorMoveResult(dir, MoveResultType.ExitUp),
                        CursorDirection.Down  => new CursorMoveResult(dir, MoveResultType.ExitDown),
                        _                     => new CursorMoveResult(dir, MoveResultType.Blocked),
                    };
                }

                // Assumes _slots holds exactly Columns*Rows entries, as RebuildSlots creates.
                int idx = ty * Columns + tx;

                if (_slots[idx].IsNotEmpty())
                {
                    _x = tx;
                    _y = ty;
                    ValidateSelection();
                    return new CursorMoveResult(dir, MoveResultType.Moved);
                }
            }
        }


        /// <summary>
        /// With no items, any cursor is hidden and dropped. If the current slot is filled, it stays
        /// selected; otherwise the search moves the cursor to another filled slot.
        /// </summary>
        public void ValidateSelection()
        {
            if (HasAnyItems() == false)
            {
                if (_currentSlot) _currentSlot.CursorActive = false;
                _currentSlot = null;
                return;
            }

            if (Index >= 0 && Index < _slots.Count && _slots[Index].IsNotEmpty())
            {
                UpdateSelection();
                return;
            }

            int fx = _x;
            int fy = _y;

            if (TryFindNearestNotEmpty(ref fx, ref fy) == false)
            {
                _x = 0;
                _y = 0;
                UpdateSelection();
                return;
            }

            _x = fx;
            _y = fy;
            UpdateSelection();
        }

        /// <summary>
        /// Does nothing without focus. Hiding the old cursor before showing the new one keeps at
        /// most one cursor visible.
        /// </summary>
        private void UpdateSelection()
        {
            if (_hasFocus == false)
                return;

            if (_currentSlot)
                _currentSlot.CursorActive = false;

            if (_slots.Count == 0 || Index < 0 || Index >= _slots.Count)
            {
                _currentSlot = _slots[0];
                return;
            }

            _currentSlot = _slots[Index];
            _currentSlot.CursorActive = true;
        }

        /// <summary>
        /// With 4 columns, index 9 gives x=1 and y=2. The current column count is used, so an index
        /// saved before a column change can map to a different cell.
        /// </summary>
        private bool TrySetPositionFromIndex(int index)
        {
            if (index < 0 || index >= _slots.Count)
                return false;

            _x = index % Columns;
            _y = index / Columns;
            return true;
        }

        private bool IsInside(int x, int y) => x >= 0 && x < Columns && y >= 0 && y < Rows;

        private static Vector2Int DirectionToDelta(CursorDirection dir)
        {
            return dir switch
            {
                CursorDirection.Left  => new Vector2Int(-1,  0),
                CursorDirection.Right => new Vector2Int( 1,  0),
                CursorDirection.Up    => new Vector2Int( 0, -1),
                CursorDirection.Down  => new Vector2Int( 0,  1),
                _ => Vector2Int.zero
            };
        }
        
        private bool HasAnyItems()
        {
            for (int i = 0; i < _slots.Count; i++)
            {
                if (_slots[i].IsNotEmpty())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Searches backward from the start index, including it, and then forward. An earlier
        /// filled slot therefore wins over a nearer later one: from 5, with slots 2 and 6 filled,
        /// it picks 2. The backward pass covers every slot when the start is past the end.
        /// </summary>
        private bool TryFindNearestNotEmpty(ref int x, ref int y)
        {
            int start = y * Columns + x;

            for (int i = Mathf.Min(start, _slots.Count - 1); i >= 0; i--)
            {
                if (_slots[i].IsNotEmpty())
                {
                    x = i % Columns;
                    y = i / Columns;
                    return true;
                }
            }

            for (int i = start + 1; i < _slots.Count; i++)
            {
                if (_slots[i].IsNotEmpty())
                {
                    x = i % Columns;
                    y = i / Columns;
                    return true;
                }
            }

            return false;
        }
    }
}
