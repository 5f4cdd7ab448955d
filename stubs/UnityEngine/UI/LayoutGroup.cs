// Stand-in for UnityEngine.UI.LayoutGroup: the base of components that size and place their child rects.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Lays out the active child rects that do not ignore layout. Applied by LayoutRebuilder.ForceRebuildLayoutImmediate
    /// (no canvas update runs by itself here).
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected LayoutGroup() { }

        public RectOffset padding
        {
            get => m_Padding;
            set => m_Padding = value;
        }

        public TextAnchor childAlignment
        {
            get => m_ChildAlignment;
            set => m_ChildAlignment = value;
        }

        protected RectTransform rectTransform => transform as RectTransform;

        /// <summary>The child rects this group lays out, in sibling order.</summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                var rt = rectTransform;
                if (rt == null) return list;
                foreach (Transform child in rt.Host)
                {
                    if (!child.gameObject.activeInHierarchy) continue;
                    var childRect = child as RectTransform;
                    if (childRect == null) continue;
                    var element = child.GetComponent<LayoutElement>();
                    if (element != null && element.isActiveAndEnabled && element.ignoreLayout) continue;
                    list.Add(childRect);
                }

                return list;
            }
        }

        /// <summary>The group's own minimum, preferred and flexible size on the axis (0 = horizontal, 1 = vertical).</summary>
        internal abstract LayoutRebuilder.LayoutSize CalculateLayout(int axis);

        /// <summary>Sizes and places the children on the axis inside this rect.</summary>
        internal abstract void SetLayout(int axis);

        /// <summary>Where content <paramref name="requiredSpace"/> long starts on the axis, after padding and by childAlignment.</summary>
        protected float GetStartOffset(int axis, float requiredSpace)
        {
            var size = rectTransform.rect.size[axis];
            var available = size - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
            var surplus = available - requiredSpace;
            var alignment = axis == 0 ? (int)m_ChildAlignment % 3 * 0.5f : (int)m_ChildAlignment / 3 * 0.5f;
            return (axis == 0 ? m_Padding.left : m_Padding.top) + surplus * alignment;
        }

        /// <summary>
        /// Puts the child <paramref name="size"/> long at <paramref name="pos"/> from this rect's left (axis 0) or top
        /// (axis 1) edge, anchoring it to that edge.
        /// </summary>
        protected static void SetChildAlongAxis(RectTransform child, int axis, float pos, float size)
        {
            var anchor = axis == 0 ? 0f : 1f;
            var anchorMin = child.anchorMin;
            var anchorMax = child.anchorMax;
            anchorMin[axis] = anchor;
            anchorMax[axis] = anchor;
            child.anchorMin = anchorMin;
            child.anchorMax = anchorMax;
            var sizeDelta = child.sizeDelta;
            sizeDelta[axis] = size;
            child.sizeDelta = sizeDelta;
            var ap = child.anchoredPosition;
            ap[axis] = axis == 0 ? pos + size * child.pivot[axis] : -pos - size * (1f - child.pivot[axis]);
            child.anchoredPosition = ap;
        }
    }
}
