// Stand-in for UnityEngine.UI.Toggle: an on/off value that raises onValueChanged when it changes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        protected Toggle() { }

        /// <summary>Setting a different value raises onValueChanged with it.</summary>
        public bool isOn
        {
            get => _isOn;
            set => Set(value, true);
        }

        public ToggleEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        private void Set(bool value, bool sendCallback)
        {
            if (_isOn == value) return;
            _isOn = value;
            if (sendCallback) _onValueChanged.Invoke(_isOn);
        }

        private void InternalToggle()
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        /// <summary>
        /// Only OnSubmit flips the value here; Unity's Toggle also flips on a left click and obeys
        /// a ToggleGroup.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();
    }
}
