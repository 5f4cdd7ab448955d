using UnityEngine.EventSystems;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    /// <summary>
    /// Button reporting both held state and a one-shot press edge.
    /// </summary>
    public class YuInTouchHoldButton : TaltaLorMonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private bool _isDown;
        public bool IsPressed { get; private set; }

        /// <summary>
        /// True at most once per press; later calls return false until the next press.
        /// </summary>
        public bool ConsumeDown()
        {
            var result = _isDown;
            _isDown = false;
            return result;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            IsPressed = true;
            _isDown = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // The press edge stays until consumed, so a tap released before the next read still counts.
            IsPressed = false;
        }
    }
}
