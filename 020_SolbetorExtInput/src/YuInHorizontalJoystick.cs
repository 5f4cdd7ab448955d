/*
 * Restricts the joystick to the x axis. The dead zone is tested on the x component alone, the
 * result is clamped to [-1, 1] and the handle slides only horizontally, so the y input is always
 * zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solbetor.ExtInput
{
    public class YuInHorizontalJoystick : YuInBaseJoystick
    {
        public override void OnDrag(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                background,
                eventData.position,
                eventData.pressEventCamera,
                out var pos
            );
            pos /= radius;

            var x = Mathf.Abs(pos.x) > deadZone ? pos.x : 0f;
            input = new Vector2(x, 0f);
            input.x = Mathf.Clamp(input.x, -1f, 1f);

            handle.anchoredPosition = new Vector2(input.x * radius, 0f);
        }
    }
}
