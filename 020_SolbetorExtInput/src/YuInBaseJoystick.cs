/*
 * Turns pointer presses and drags on a UI background into a direction vector, read through
 * Direction, and moves the handle graphic to match. A press is handled as a drag. Each drag
 * recomputes the input from the pointer's local position. Release sets both the input and the
 * handle back to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public abstract class YuInBaseJoystick : TaltaLorMonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        [Header("Settings")]
        public float radius = 100f;
        public float deadZone = 0.05f;

        [Header("References")]
        public RectTransform background;
        public RectTransform handle;

        protected Vector2 input = Vector2.zero;

        public Vector2 Direction => input;

        protected virtual void Start()
        {
            handle.anchoredPosition = Vector2.zero;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            OnDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                background,
                eventData.position,
                eventData.pressEventCamera,
                out var pos
            );

            // Scales the local offset so that a pointer radius pixels from the background pivot
            // gives length 1; e.g. with radius 100, an offset of (50, 0) becomes (0.5, 0).
            pos /= radius;

            // The dead zone is tested on the scaled length, so 0.05 with radius 100 ignores
            // offsets under 5 pixels. Clamping then caps the length at 1, so the handle stays
            // within radius.
            input = pos.magnitude > deadZone ? pos : Vector2.zero;
            input = Vector2.ClampMagnitude(input, 1f);

            handle.anchoredPosition = input * radius;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            input = Vector2.zero;
            handle.anchoredPosition = Vector2.zero;
        }
    }
}
