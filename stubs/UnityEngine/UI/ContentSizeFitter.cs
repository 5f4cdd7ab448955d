// Stand-in for UnityEngine.UI.ContentSizeFitter: sizes its rect to the minimum or preferred size of its layout.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Applied by LayoutRebuilder.ForceRebuildLayoutImmediate.</summary>
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        /// <summary>
        /// Unity exposes this field as horizontalFit; this stub gives a property only to
        /// verticalFit.
        /// </summary>
        [SerializeField] private FitMode _horizontalFit = FitMode.Unconstrained;
        [SerializeField] private FitMode _verticalFit = FitMode.Unconstrained;

        protected ContentSizeFitter() { }

        public FitMode verticalFit
        {
            get => _verticalFit;
            set => _verticalFit = value;
        }

        internal void Fit(int axis)
        {
            var fit = axis == 0 ? _horizontalFit : _verticalFit;
            if (fit == FitMode.Unconstrained) return;
            var rt = transform as RectTransform;
            if (rt == null) return;
            var size = LayoutRebuilder.Sizes(rt, axis);
            rt.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, fit == FitMode.MinSize ? size.Min : size.Preferred);
        }
    }
}
