// Stand-in for UnityEngine.UI.LayoutRebuilder: runs the layout (fitters, then groups) of a UI subtree at once.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// ForceRebuildLayoutImmediate lays out the subtree under a rect: first widths then heights, each top-down (a
    /// ContentSizeFitter sizes its rect, then a LayoutGroup sizes and places its children). Sizes come from layout
    /// groups, from content (Image sprite size, TMP text estimate) and from LayoutElement overrides.
    /// </summary>
    public class LayoutRebuilder
    {
        internal struct LayoutSize
        {
            public float Min;
            public float Preferred;
            public float Flexible;

            public LayoutSize(float min, float preferred, float flexible)
            {
                Min = min;
                Preferred = preferred;
                Flexible = flexible;
            }
        }

        private LayoutRebuilder() { }

        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || layoutRoot.gameObject == null || !layoutRoot.gameObject.activeInHierarchy) return;
            for (var axis = 0; axis < 2; axis++)
                Apply(layoutRoot, axis);
        }

        private static void Apply(RectTransform rt, int axis)
        {
            foreach (var fitter in rt.GetComponents<ContentSizeFitter>())
                if (fitter.isActiveAndEnabled)
                    fitter.Fit(axis);
            var group = ActiveGroup(rt);
            group?.SetLayout(axis);
            foreach (var child in Children(rt))
                if (child.gameObject.activeInHierarchy)
                    Apply(child, axis);
        }

        private static IEnumerable<RectTransform> Children(RectTransform rt)
        {
            foreach (Transform child in rt.Host)
            {
                var childRect = child as RectTransform;
                if (childRect != null) yield return childRect;
            }
        }

        private static LayoutGroup ActiveGroup(RectTransform rt)
        {
            foreach (var group in rt.GetComponents<LayoutGroup>())
                if (group.isActiveAndEnabled)
                    return group;
            return null;
        }

        /// <summary>
        /// The rect's min/preferred/flexible size on the axis: from its layout group, else the largest of its content
        /// components; then every value a LayoutElement sets (0 or more) replaces it. Preferred is at least Min.
        /// </summary>
        internal static LayoutSize Sizes(RectTransform rt, int axis)
        {
            var size = new LayoutSize();
            var group = ActiveGroup(rt);
            if (group != null)
                size = group.CalculateLayout(axis);
            else
                foreach (var c in rt.GetComponents<Behaviour>())
                    if (c is ILayoutSource source && c.isActiveAndEnabled)
                    {
                        size.Min = Mathf.Max(size.Min, source.LayoutMin(axis));
                        size.Preferred = Mathf.Max(size.Preferred, source.LayoutPreferred(axis));
                    }

            foreach (var element in rt.GetComponents<LayoutElement>())
            {
                if (!element.isActiveAndEnabled) continue;
                if (element.Min(axis) >= 0f) size.Min = element.Min(axis);
                if (element.Preferred(axis) >= 0f) size.Preferred = element.Preferred(axis);
                if (element.Flexible(axis) >= 0f) size.Flexible = element.Flexible(axis);
            }

            size.Preferred = Mathf.Max(size.Min, size.Preferred);
            return size;
        }
    }
}
