// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup: children in one row or column with spacing.
namespace UnityEngine.UI
{
    /// <summary>
    /// Along the main axis children follow each other with spacing; across it each fills or is aligned in the inner
    /// size. With childControl* the group sets the children's sizes from their min/preferred/flexible sizes (between
    /// min and preferred when space is short, preferred plus a share of the surplus by flexible size otherwise);
    /// childForceExpand* makes every child flexible.
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;
        [SerializeField] protected bool m_ReverseArrangement;

        protected HorizontalOrVerticalLayoutGroup() { }

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
        public bool childForceExpandWidth { get => m_ChildForceExpandWidth; set => m_ChildForceExpandWidth = value; }
        public bool childForceExpandHeight { get => m_ChildForceExpandHeight; set => m_ChildForceExpandHeight = value; }
        public bool childControlWidth { get => m_ChildControlWidth; set => m_ChildControlWidth = value; }
        public bool childControlHeight { get => m_ChildControlHeight; set => m_ChildControlHeight = value; }

        private protected abstract int MainAxis { get; }

        private bool ControlSize(int axis) => axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;

        private bool ForceExpand(int axis) => axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;

        /// <summary>
        /// Child localScale is never applied here; Unity scales child sizes when childScaleWidth or
        /// childScaleHeight is on, options this stub lacks.
        /// </summary>
        private LayoutRebuilder.LayoutSize ChildSize(RectTransform child, int axis)
        {
            var size = ControlSize(axis)
                ? LayoutRebuilder.Sizes(child, axis)
                : new LayoutRebuilder.LayoutSize(child.sizeDelta[axis], child.sizeDelta[axis], 0f);
            if (ForceExpand(axis)) size.Flexible = Mathf.Max(size.Flexible, 1f);
            return size;
        }

        internal override LayoutRebuilder.LayoutSize CalculateLayout(int axis)
        {
            var pad = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
            var children = rectChildren;
            var total = new LayoutRebuilder.LayoutSize(pad, pad, 0f);
            foreach (var child in children)
            {
                var c = ChildSize(child, axis);
                if (axis == MainAxis)
                {
                    total.Min += c.Min;
                    total.Preferred += c.Preferred;
                    total.Flexible += c.Flexible;
                }
                else
                {
                    total.Min = Mathf.Max(total.Min, c.Min + pad);
                    total.Preferred = Mathf.Max(total.Preferred, c.Preferred + pad);
                    total.Flexible = Mathf.Max(total.Flexible, c.Flexible);
                }
            }

            if (axis == MainAxis && children.Count > 1)
            {
                total.Min += m_Spacing * (children.Count - 1);
                total.Preferred += m_Spacing * (children.Count - 1);
            }

            total.Preferred = Mathf.Max(total.Min, total.Preferred);
            return total;
        }

        internal override void SetLayout(int axis)
        {
            var children = rectChildren;
            if (m_ReverseArrangement) children.Reverse();
            var size = rectTransform.rect.size[axis];
            var inner = size - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);

            if (axis != MainAxis)
            {
                foreach (var child in children)
                {
                    var c = ChildSize(child, axis);
                    var childSize = ControlSize(axis) ? Mathf.Clamp(inner, c.Min, c.Flexible > 0f ? size : c.Preferred) : child.rect.size[axis];
                    SetChildAlongAxis(child, axis, GetStartOffset(axis, childSize), childSize);
                }

                return;
            }

            var sizes = new float[children.Count];
            float totalMin = 0f, totalPreferred = 0f, totalFlexible = 0f;
            var childSizes = new LayoutRebuilder.LayoutSize[children.Count];
            for (var i = 0; i < children.Count; i++)
            {
                childSizes[i] = ChildSize(children[i], axis);
                totalMin += childSizes[i].Min;
                totalPreferred += childSizes[i].Preferred;
                totalFlexible += childSizes[i].Flexible;
            }

            var spacingTotal = children.Count > 1 ? m_Spacing * (children.Count - 1) : 0f;
            var room = inner - spacingTotal;
            for (var i = 0; i < children.Count; i++)
            {
                var c = childSizes[i];
                // With childControl off, each child keeps its rect size and no surplus is shared,
                // so the whole run is aligned by childAlignment as one block. Unity instead still
                // gives each child a cell grown by its flexible share (as with childForceExpand)
                // and aligns the child inside that cell.
                if (!ControlSize(axis))
                    sizes[i] = children[i].rect.size[axis];
                else if (room < totalPreferred)
                    sizes[i] = totalPreferred > totalMin
                        ? Mathf.Lerp(c.Min, c.Preferred, Mathf.Clamp01((room - totalMin) / (totalPreferred - totalMin)))
                        : c.Min;
                else
                    sizes[i] = c.Preferred + (totalFlexible > 0f ? (room - totalPreferred) * c.Flexible / totalFlexible : 0f);
            }

            var used = spacingTotal;
            foreach (var s in sizes) used += s;
            // Flexible children take up the surplus; otherwise the row or column is aligned by childAlignment.
            var pos = totalFlexible > 0f && ControlSize(axis) ? (axis == 0 ? m_Padding.left : m_Padding.top) : GetStartOffset(axis, used);
            for (var i = 0; i < children.Count; i++)
            {
                SetChildAlongAxis(children[i], axis, pos, sizes[i]);
                pos += sizes[i] + m_Spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup() { }

        private protected override int MainAxis => 0;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup() { }

        private protected override int MainAxis => 1;
    }
}
