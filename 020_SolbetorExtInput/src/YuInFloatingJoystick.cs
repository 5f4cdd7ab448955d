/*
 * Hides the joystick background until a press, then moves it to the pressed screen point so the
 * stick starts centred under the finger. It hides the background again on release; drag handling
 * is inherited unchanged.
 */
using UnityEngine.EventSystems;

namespace Solbetor.ExtInput
{
    /// <summary>
    /// 터치하는 곳으로 이동하는 조이스틱
    /// </summary>
    public class YuInFloatingJoystick : YuInBaseJoystick
    {
        protected override void Start()
        {
            base.Start();
            background.gameObject.SetActive(false);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            background.position = eventData.position;
            background.gameObject.SetActive(true);
            // The background moves before the base call, so the first input is computed from the
            // new centre and starts near zero.
            base.OnPointerDown(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            background.gameObject.SetActive(false);
        }
    }
}
