// Stand-in for UnityEngine.UI.ScrollRect: a content rect scrolled inside a viewport by normalized position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Normalized positions are worked out from the content's and the viewport's rects (0 = content's left/bottom edge
    /// at the viewport's, 1 = its right/top edge); setting one moves content.anchoredPosition. There is no inertia or
    /// elasticity: velocity is only held.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform _content;
        [SerializeField] private RectTransform _viewport;

        private Vector2 _velocity;

        protected ScrollRect() { }

        public RectTransform content
        {
            get => _content;
            set => _content = value;
        }

        public RectTransform viewport
        {
            get => _viewport;
            set => _viewport = value;
        }

        /// <summary>The viewport, or this object's own rect when no viewport is set.</summary>
        private RectTransform ViewRect => _viewport != null ? _viewport : transform as RectTransform;

        public float verticalNormalizedPosition
        {
            get => GetNormalizedPosition(1);
            set => SetNormalizedPosition(value, 1);
        }

        private float GetNormalizedPosition(int axis)
        {
            if (_content == null) return 0f;
            GetBounds(out var viewMin, out var viewSize, out var contentMin, out var contentSize);
            var hidden = contentSize[axis] - viewSize[axis];
            // Content that fits in the view has no scroll range: it reads 1 when it sits above/right of the view's start.
            if (hidden <= 0.0001f)
                return viewMin[axis] > contentMin[axis] ? 1f : 0f;
            return (viewMin[axis] - contentMin[axis]) / hidden;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (_content == null) return;
            GetBounds(out var viewMin, out var viewSize, out var contentMin, out var contentSize);
            var hidden = contentSize[axis] - viewSize[axis];
            var wantedMin = viewMin[axis] - value * hidden;
            var ap = _content.anchoredPosition;
            var moved = ap[axis] + wantedMin - contentMin[axis];
            if (Mathf.Abs(ap[axis] - moved) <= 0.01f) return;
            ap[axis] = moved;
            _content.anchoredPosition = ap;
            var v = _velocity;
            v[axis] = 0f;
            _velocity = v;
        }

        /// <summary>
        /// The view's and the content's extents in the view's local space. Content smaller than the view is padded to
        /// the view's size around its pivot, so it has no scroll range.
        /// </summary>
        private void GetBounds(out Vector2 viewMin, out Vector2 viewSize, out Vector2 contentMin, out Vector2 contentSize)
        {
            var view = ViewRect;
            var viewRect = view.rect;
            viewMin = viewRect.min;
            viewSize = viewRect.size;

            var corners = new Vector3[4];
            _content.GetWorldCorners(corners);
            var host = view.Host;
            var min = new Vector2(float.MaxValue, float.MaxValue);
            var max = new Vector2(float.MinValue, float.MinValue);
            foreach (var corner in corners)
            {
                var p = host.InverseTransformPoint(corner);
                min = Vector2.Min(min, new Vector2(p.x, p.y));
                max = Vector2.Max(max, new Vector2(p.x, p.y));
            }

            contentMin = min;
            contentSize = max - min;
            var pivot = _content.pivot;
            for (var axis = 0; axis < 2; axis++)
            {
                var excess = viewSize[axis] - contentSize[axis];
                if (excess <= 0f) continue;
                contentMin[axis] -= excess * pivot[axis];
                contentSize[axis] = viewSize[axis];
            }
        }
    }
}
