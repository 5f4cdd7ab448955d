/*
 * Accumulates drag movement from a single pointer into Delta, which a reader takes once per query
 * through ConsumeDelta. The first pointer to press owns the area until it lifts, and other
 * pointers are ignored. The drag threshold is turned off, so movement counts from the first pixel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public class YuInTouchArea : TaltaLorMonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IInitializePotentialDragHandler
    {
        private Vector2 lastPosition;
        private bool pressed;
        private int activePointerId;

        public Vector2 Delta { get; private set; }

        public Vector2 ConsumeDelta()
        {
            var delta = Delta;
            Delta = Vector2.zero;
            return delta;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A second finger pressing while one is held is ignored, which keeps the active
            // pointer id stable.
            if (pressed) return;

            pressed = true;
            activePointerId = eventData.pointerId;
            lastPosition = eventData.position;
            Delta = Vector2.zero;
        }

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!pressed || eventData.pointerId != activePointerId)
                return;

            var currentPosition = eventData.position;
            // Adds to the stored delta rather than replacing it, so several drag events between
            // two reads sum; e.g. moves of (3, 0) and (4, 1) give (7, 1).
            Delta += currentPosition - lastPosition;
            lastPosition = currentPosition;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!pressed || eventData.pointerId != activePointerId)
                return;

            pressed = false;
            // Movement not yet read is dropped on release.
            Delta = Vector2.zero;
        }
    }
}
