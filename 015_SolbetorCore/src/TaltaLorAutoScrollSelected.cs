/*
 * Each frame, keeps the UI element currently selected in the EventSystem visible by scrolling the
 * ScrollRect vertically. Selections outside the scroll content are ignored. The selected element's
 * vertical offset from the viewport is converted into a change of the normalized scroll position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Solbetor.Core
{
    public class TaltaLorAutoScrollSelected : TaltaLorMonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        private void Update()
        {
            if (EventSystem.current == null)
                return;

            var selected = EventSystem.current.currentSelectedGameObject;

            if (selected == null)
                return;

            if (!selected.transform.IsChildOf(_scrollRect.content))
                return;

            ScrollTo(selected.transform as RectTransform);
        }

        private void ScrollTo(RectTransform target)
        {
            var viewport = _scrollRect.viewport;

            // Both points are in viewport local space, so delta is the selected element's vertical
            // offset from the viewport's pivot.
            var targetLocalPos = viewport.InverseTransformPoint(target.position);
            var viewportLocalPos = viewport.InverseTransformPoint(viewport.position);

            var delta = targetLocalPos.y - viewportLocalPos.y;

            // Offsets under one unit are ignored, so the position does not jitter once the element
            // is in place.
            if (Mathf.Abs(delta) < 1f)
                return; 

            var contentHeight = _scrollRect.content.rect.height;
            var viewportHeight = viewport.rect.height;

            var normalized = _scrollRect.verticalNormalizedPosition;
            // Converts the offset into normalized units over the scrollable range; for example,
            // content 1000 tall, viewport 400 and delta 60 add 0.1. The result is clamped to 0..1.
            normalized += delta / (contentHeight - viewportHeight);

            _scrollRect.verticalNormalizedPosition = Mathf.Clamp01(normalized);
        }
    }
}
