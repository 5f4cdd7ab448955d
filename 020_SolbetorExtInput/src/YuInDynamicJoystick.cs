using UnityEngine;
using UnityEngine.EventSystems;

namespace Solbetor.ExtInput
{
    /// <summary>
    /// 플레이 시작 위치 = 고정
    /// 움직인 위치 = 조이스틱 중심
    /// </summary>
    public class YuInDynamicJoystick : YuInBaseJoystick
    {
        /// <summary>
        /// Pixels the pointer may travel from the background centre before the background follows
        /// it; never less than the radius, so full input stays reachable.
        /// </summary>
        public float moveThreshold = 50f;

        private Vector2 startPosition;

        protected override void Start()
        {
            base.Start();
            // Remembered so the joystick returns here on release.
            startPosition = background.anchoredPosition;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                background,
                eventData.position,
                eventData.pressEventCamera,
                out var pos
            );

            var magnitude = pos.magnitude;
            var threshold = Mathf.Max(moveThreshold, radius);
            // Moves the background by the overshoot only; e.g. pos length 130 with threshold 100
            // shifts it 30 toward the pointer.
            if (magnitude > threshold)
            {
                var difference = pos.normalized * (magnitude - threshold);
                background.anchoredPosition += difference;
            }

            // Base computes input after the move, so the handle stays within reach.
            base.OnDrag(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            background.anchoredPosition = startPosition;
        }
    }
}
