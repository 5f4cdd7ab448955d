// Stand-in for UnityEngine.RectTransform: anchors, pivot, size and anchored position of a UI rect inside its parent's rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The rect is worked out from anchorMin/anchorMax, sizeDelta and pivot against the parent RectTransform's rect
    /// (a rect with no RectTransform parent has a zero-sized parent rect at its origin, so its size is sizeDelta).
    /// anchoredPosition is the pivot's offset from the anchor reference point and is kept in localPosition.
    /// A root Canvas covering the screen drives its own rect to the Screen size (see Canvas).
    /// Changing anchors, pivot or size keeps the anchoredPosition of this rect and of the rects below it, like Unity,
    /// and sends OnRectTransformDimensionsChange to the behaviours of each rect whose size changed.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [SerializeField] private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 _sizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>
        /// The Transform that holds this rect's place in the hierarchy: this one, or the GameObject's plain Transform
        /// while the RectTransform is only an added component beside it.
        /// </summary>
        internal Transform Host => gameObject != null ? gameObject.transform : this;

        private RectTransform ParentRect
        {
            get
            {
                var p = Host.parent;
                return p == null ? null : p as RectTransform;
            }
        }

        private Rect ParentRectValue => ParentRect?.rect ?? default;

        public Vector2 anchorMin
        {
            get => _anchorMin;
            set => ChangeRect(() => _anchorMin = value);
        }

        public Vector2 anchorMax
        {
            get => _anchorMax;
            set => ChangeRect(() => _anchorMax = value);
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => ChangeRect(() => _sizeDelta = value);
        }

        public Vector2 pivot
        {
            get => _pivot;
            set => ChangeRect(() => _pivot = value);
        }

        /// <summary>The rect in local space: its origin is the pivot.</summary>
        public Rect rect
        {
            get
            {
                var size = Size;
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        private Vector2 Size
        {
            get
            {
                var canvas = gameObject != null ? gameObject.GetComponent<Canvas>() : null;
                if (canvas != null && canvas.DrivesScreenRect(out var screenSize))
                {
                    canvas.DrivePose();
                    return screenSize;
                }

                var parent = ParentRectValue.size;
                return new Vector2(_sizeDelta.x + (_anchorMax.x - _anchorMin.x) * parent.x,
                                   _sizeDelta.y + (_anchorMax.y - _anchorMin.y) * parent.y);
            }
        }

        /// <summary>Where anchoredPosition (0,0) puts the pivot, in the parent's local space.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                var p = ParentRectValue;
                return new Vector2(p.xMin + p.width * (_anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x),
                                   p.yMin + p.height * (_anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                var local = Host.localPosition;
                var reference = AnchorReference;
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                var reference = AnchorReference;
                var local = Host.localPosition;
                Host.localPosition = new Vector3(reference.x + value.x, reference.y + value.y, local.z);
            }
        }

        /// <summary>The lower-left corner relative to the lower-left anchor.</summary>
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(_sizeDelta, _pivot);
            set
            {
                var offset = value - offsetMin;
                var ap = anchoredPosition;
                ChangeRect(() => _sizeDelta -= offset);
                anchoredPosition = ap + Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        /// <summary>The upper-right corner relative to the upper-right anchor.</summary>
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot);
            set
            {
                var offset = value - offsetMax;
                var ap = anchoredPosition;
                ChangeRect(() => _sizeDelta += offset);
                anchoredPosition = ap + Vector2.Scale(offset, _pivot);
            }
        }

        /// <summary>Makes the rect <paramref name="size"/> long on the axis, keeping the anchors and the pivot's place.</summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var i = (int)axis;
            var parent = ParentRectValue.size;
            var delta = _sizeDelta;
            delta[i] = size - parent[i] * (_anchorMax[i] - _anchorMin[i]);
            sizeDelta = delta;
        }

        /// <summary>Nothing is pending here: rects are worked out when read.</summary>
        public void ForceUpdateRectTransforms() { }

        /// <summary>The corners in local space: lower-left, upper-left, upper-right, lower-right.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }

            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        /// <summary>The corners in world space, in the order of GetLocalCorners.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            if (fourCornersArray == null || fourCornersArray.Length < 4) return;
            var host = Host;
            for (var i = 0; i < 4; i++)
                fourCornersArray[i] = host.TransformPoint(fourCornersArray[i]);
        }

        /// <summary>
        /// Runs a change of this rect's anchors, pivot or size while keeping the anchoredPosition of this rect and of
        /// every rect below it, then tells the behaviours of the rects whose size changed.
        /// </summary>
        private void ChangeRect(Action change)
        {
            var before = new List<(RectTransform Rt, Vector2 Position, Vector2 Size)>();
            Collect(this, before);
            change();
            foreach (var (rt, position, _) in before)
                rt.anchoredPosition = position;
            foreach (var (rt, _, size) in before)
                if (rt.Size != size)
                    rt.SendDimensionsChanged();
        }

        private static void Collect(RectTransform rt, List<(RectTransform, Vector2, Vector2)> into)
        {
            into.Add((rt, rt.anchoredPosition, rt.Size));
            foreach (var child in rt.Host.Children)
            {
                var childRect = child as RectTransform;
                if (childRect != null) Collect(childRect, into);
            }
        }

        private void SendDimensionsChanged()
        {
            if (gameObject == null) return;
            foreach (var c in gameObject.GetComponents<MonoBehaviour>())
                if (c && c.isActiveAndEnabled)
                    Lifecycle.Send(c, "OnRectTransformDimensionsChange");
        }

        /// <summary>
        /// For GameObject: this RectTransform takes the place of the GameObject's plain Transform (as Unity swaps them
        /// when a RectTransform is added): the same parent and sibling index, local pose and children.
        /// The caller then puts this in the old Transform's place in the component list and as gameObject.transform.
        /// </summary>
        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            var parent = old.parent;
            if (parent != null)
            {
                var index = old.GetSiblingIndex();
                parent.Children.Remove(old);
                SetParent(parent, false);
                SetSiblingIndex(index);
            }

            foreach (var child in old.Children.ToArray())
                child.SetParent(this, false);
        }
    }
}
