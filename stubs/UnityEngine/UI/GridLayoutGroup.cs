// Stand-in for UnityEngine.UI.GridLayoutGroup: children in a grid of equal cells.
namespace UnityEngine.UI
{
    /// <summary>
    /// Each child is sized to cellSize and placed cell by cell from startCorner along startAxis; the number of columns
    /// (or rows) comes from constraint/constraintCount, or from how many cells fit when Flexible.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            /// <summary>
            /// Unity also defines UpperRight, LowerLeft and LowerRight; this stub has only
            /// UpperLeft, value 0, for which SetLayout flips no index.
            /// </summary>
            UpperLeft
        }

        public enum Axis
        {
            /// <summary>
            /// Unity also defines Vertical; this stub has only Horizontal, so cells fill row by
            /// row.
            /// </summary>
            Horizontal
        }

        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        /// <summary>
        /// Unity exposes these two fields as the startCorner and startAxis properties, which this
        /// stub omits.
        /// </summary>
        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        protected GridLayoutGroup() { }

        /// <summary>
        /// Unity's setters here mark the layout for rebuild; these only store the value, so nothing
        /// is laid out again until a rebuild runs.
        /// </summary>
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
        public Constraint constraint { get => m_Constraint; set => m_Constraint = value; }

        /// <summary>At least 1.</summary>
        public int constraintCount
        {
            get => m_ConstraintCount;
            set => m_ConstraintCount = Mathf.Max(1, value);
        }

        internal override LayoutRebuilder.LayoutSize CalculateLayout(int axis)
        {
            var n = rectChildren.Count;
            int minCells, preferredCells;
            if (axis == 0)
            {
                switch (m_Constraint)
                {
                    case Constraint.FixedColumnCount:
                        minCells = preferredCells = m_ConstraintCount;
                        break;
                    case Constraint.FixedRowCount:
                        minCells = preferredCells = Mathf.CeilToInt(n / (float)m_ConstraintCount - 0.001f);
                        break;
                    default:
                        minCells = 1;
                        preferredCells = Mathf.CeilToInt(Mathf.Sqrt(n));
                        break;
                }
            }
            else
            {
                switch (m_Constraint)
                {
                    case Constraint.FixedColumnCount:
                        minCells = Mathf.CeilToInt(n / (float)m_ConstraintCount - 0.001f);
                        break;
                    case Constraint.FixedRowCount:
                        minCells = m_ConstraintCount;
                        break;
                    default:
                        minCells = Mathf.CeilToInt(n / (float)FittingCells(0) - 0.001f);
                        break;
                }

                preferredCells = minCells;
            }

            var pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            var min = pad + (m_CellSize[axis] + m_Spacing[axis]) * minCells - m_Spacing[axis];
            var preferred = pad + (m_CellSize[axis] + m_Spacing[axis]) * preferredCells - m_Spacing[axis];
            return new LayoutRebuilder.LayoutSize(min, Mathf.Max(min, preferred), 0f);
        }

        /// <summary>How many cells fit on the axis inside this rect (at least 1).</summary>
        private int FittingCells(int axis)
        {
            var step = m_CellSize[axis] + m_Spacing[axis];
            if (step <= 0f) return int.MaxValue;
            var size = rectTransform.rect.size[axis] - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
            return Mathf.Max(1, Mathf.FloorToInt((size + m_Spacing[axis] + 0.001f) / step));
        }

        internal override void SetLayout(int axis)
        {
            var children = rectChildren;
            var n = children.Count;
            if (n == 0) return;

            int cellsX, cellsY;
            switch (m_Constraint)
            {
                case Constraint.FixedColumnCount:
                    cellsX = m_ConstraintCount;
                    cellsY = n > cellsX ? Mathf.CeilToInt(n / (float)cellsX - 0.001f) : 1;
                    break;
                case Constraint.FixedRowCount:
                    cellsY = m_ConstraintCount;
                    cellsX = n > cellsY ? Mathf.CeilToInt(n / (float)cellsY - 0.001f) : 1;
                    break;
                default:
                    cellsX = FittingCells(0);
                    cellsY = FittingCells(1);
                    break;
            }

            int perLine, actualX, actualY;
            if (m_StartAxis == Axis.Horizontal)
            {
                perLine = cellsX;
                actualX = Mathf.Clamp(cellsX, 1, n);
                actualY = Mathf.Clamp(cellsY, 1, Mathf.CeilToInt(n / (float)perLine));
            }
            else
            {
                perLine = cellsY;
                actualY = Mathf.Clamp(cellsY, 1, n);
                actualX = Mathf.Clamp(cellsX, 1, Mathf.CeilToInt(n / (float)perLine));
            }

            var actual = axis == 0 ? actualX : actualY;
            var required = actual * m_CellSize[axis] + (actual - 1) * m_Spacing[axis];
            var start = GetStartOffset(axis, required);
            var corner = (int)m_StartCorner;
            for (var i = 0; i < n; i++)
            {
                int x, y;
                if (m_StartAxis == Axis.Horizontal)
                {
                    x = i % perLine;
                    y = i / perLine;
                }
                else
                {
                    x = i / perLine;
                    y = i % perLine;
                }

                if (corner % 2 == 1) x = actualX - 1 - x;
                if (corner / 2 == 1) y = actualY - 1 - y;
                var cell = axis == 0 ? x : y;
                SetChildAlongAxis(children[i], axis, start + (m_CellSize[axis] + m_Spacing[axis]) * cell, m_CellSize[axis]);
            }
        }
    }
}
