// Stand-in for UnityEngine.UI.LayoutElement: sizes that override what a rect's content asks of its layout group.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Values below 0 are unset and leave the content's own size.</summary>
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool _ignoreLayout;
        [SerializeField] private float _minWidth = -1f;
        [SerializeField] private float _minHeight = -1f;
        [SerializeField] private float _preferredWidth = -1f;
        [SerializeField] private float _preferredHeight = -1f;
        [SerializeField] private float _flexibleWidth = -1f;
        [SerializeField] private float _flexibleHeight = -1f;

        protected LayoutElement() { }

        /// <summary>
        /// These setters only store the value. Unity's setters also mark the layout dirty for a
        /// rebuild, and Unity's LayoutElement has a layoutPriority, which this stub lacks.
        /// </summary>
        public virtual bool ignoreLayout { get => _ignoreLayout; set => _ignoreLayout = value; }
        public virtual float minWidth { get => _minWidth; set => _minWidth = value; }
        public virtual float minHeight { get => _minHeight; set => _minHeight = value; }
        public virtual float preferredWidth { get => _preferredWidth; set => _preferredWidth = value; }
        public virtual float preferredHeight { get => _preferredHeight; set => _preferredHeight = value; }
        public virtual float flexibleWidth { get => _flexibleWidth; set => _flexibleWidth = value; }
        public virtual float flexibleHeight { get => _flexibleHeight; set => _flexibleHeight = value; }

        internal float Min(int axis) => axis == 0 ? minWidth : minHeight;
        internal float Preferred(int axis) => axis == 0 ? preferredWidth : preferredHeight;
        internal float Flexible(int axis) => axis == 0 ? flexibleWidth : flexibleHeight;
    }
}
