// Stand-in for UnityEngine.UI.Button: raises onClick when submitted while active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        protected Button() { }

        public ButtonClickedEvent onClick
        {
            get => _onClick;
            set => _onClick = value;
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            _onClick.Invoke();
        }

        /// <summary>
        /// Only submission presses the button here; Unity's Button also presses on a pointer click.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }
}
