/*
 * Drives a GridLayoutGroup from an InventoryUiSettings copy, fixing the column count and setting
 * either a fixed cell size or one fitted to the RectTransform. UpdateCellSize runs when the
 * component is enabled, when the rect changes size, and when SetSettings is called. ExecuteAlways
 * makes these callbacks run in the editor too.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Atomic.Game
{
    [RequireComponent(typeof(GridLayoutGroup))]
    [ExecuteAlways]
    public class InventoryUiGrid : MonoBehaviour
    {
        /// <summary>
        /// A private copy, so later edits to the caller's object have no effect until SetSettings
        /// is called again.
        /// </summary>
        private readonly InventoryUiSettings _settings = new();
        private GridLayoutGroup _gridGroup;
        private RectTransform _rect;

        public GridLayoutGroup GridLayoutGroup => _gridGroup;

        private void Awake()
        {
            _gridGroup = GetComponent<GridLayoutGroup>();
            _rect = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            UpdateCellSize();
        }

        private void OnRectTransformDimensionsChange()
        {
            UpdateCellSize();
        }

        private void Update()
        {
        }

        public void SetSettings(InventoryUiSettings settings)
        {
            _settings.CopyFrom(settings);
            UpdateCellSize();
        }

        private void UpdateCellSize()
        {
            // Returns until Awake has cached both components.
            if (_gridGroup == null || _rect == null) return;

            _gridGroup.childAlignment = _settings.childAlignment;
            _gridGroup.constraint     = GridLayoutGroup.Constraint.FixedColumnCount;
            _gridGroup.constraintCount = _settings.columns;

            if (_settings.autoCalcCellSize)
                _gridGroup.cellSize = CalcCellSize();
            else
                _gridGroup.cellSize = _settings.cellSize;
        }

        /// <summary>
        /// Example: a 300x400 rect with padding 10 on every side, spacing 5, 4 columns and 6 rows
        /// gives widths (300-15-20)/4 = 66.25 and heights (400-25-20)/6 ≈ 59.17.
        /// </summary>
        private Vector2 CalcCellSize()
        {
            Rect rect = _rect.rect;
            float width  = rect.width;
            float height = rect.height;
            RectOffset padding = _gridGroup.padding;
            Vector2 spacing = _gridGroup.spacing;
            float totalSpacingX = spacing.x * (_settings.columns - 1);
            float totalSpacingY = spacing.y * (_settings.rows    - 1);
            float paddingX = padding.left + padding.right;
            float paddingY = padding.top  + padding.bottom;
            float cellWidth  = (width  - totalSpacingX - paddingX) / _settings.columns;
            float cellHeight = (height - totalSpacingY - paddingY) / _settings.rows;
            // Both axes take the smaller value (59.17 in the example) so square cells fit in both
            // directions.
            cellHeight       = cellWidth = Mathf.Min(cellWidth, cellHeight);

            return new Vector2(cellWidth, cellHeight);
        }
    }

    [Serializable]
    public class InventoryUiSettings
    {
        public int     columns = 4;
        public int     rows    = 6;
        public Vector2 cellSize = new(60f, 60f);
        public bool    autoCalcCellSize;
        public TextAnchor childAlignment;

        /// <summary>
        /// Copies the fields one by one; cellSize is a struct, so it is copied by value.
        /// </summary>
        public void CopyFrom(InventoryUiSettings source)
        {
            columns    = source.columns;
            rows       = source.rows;
            cellSize   = source.cellSize;
            autoCalcCellSize = source.autoCalcCellSize;
            childAlignment = source.childAlignment;
        }
    }
}
