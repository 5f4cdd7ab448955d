// Stand-in for UnityEngine.EventSystems' event data: AbstractEventData, BaseEventData, PointerEventData.
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used => m_Used;

        public virtual void Reset() => m_Used = false;

        public virtual void Use() => m_Used = true;
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem) => _eventSystem = eventSystem;

        public EventSystem eventSystem => _eventSystem;

        public GameObject selectedObject
        {
            get => _eventSystem != null ? _eventSystem.currentSelectedGameObject : null;
            set => _eventSystem?.SetSelectedGameObject(value, this);
        }
    }

    /// <summary>One pointer (mouse or touch) event; the device side (a test or the Player) fills it and sends it with ExecuteEvents.</summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool eligibleForClick { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerEnter { get; set; }

        /// <summary>The camera of the canvas the press was on (null for a screen-space overlay canvas).</summary>
        public Camera pressEventCamera { get; set; }

        public Camera enterEventCamera { get; set; }

        public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
    }
}
