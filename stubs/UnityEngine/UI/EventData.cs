// Stand-in for UnityEngine.EventSystems' event data: AbstractEventData, BaseEventData, PointerEventData.
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual void Reset() => m_Used = false;
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    /// <summary>One pointer (mouse or touch) event; the device side (a test or the Player) fills it and sends it with ExecuteEvents.</summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public InputButton button { get; set; }
        public bool useDragThreshold { get; set; } = true;

        /// <summary>The camera of the canvas the press was on (null for a screen-space overlay canvas).</summary>
        public Camera pressEventCamera { get; set; }
    }
}
