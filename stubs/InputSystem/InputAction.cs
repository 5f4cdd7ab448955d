// Stand-in for UnityEngine.InputSystem.InputAction: value and press state taken from the controls named like it.
using System;
using UnityEngine.InputSystem.Users;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    /// <summary>
    /// An enabled action takes each change of a control named like it, from any device, or, once its asset is
    /// associated with a user, only from that user's paired devices. A button is pressed from an actuation of 0.5 on
    /// and performs once per press; a value action performs on each non-zero change.
    /// </summary>
    public sealed class InputAction
    {
        private object _value;
        private bool _pressed;
        private int _pressFrame = -1;
        private int _releaseFrame = -1;

        public InputAction(string name = null, InputActionType type = default)
        {
            this.name = name;
            this.type = type;
        }

        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; internal set; }
        public bool enabled { get; private set; }
        public InputControl activeControl { get; private set; }

        public event Action<CallbackContext> performed;

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputSystem.EnabledActions.Add(this);
        }

        public void Disable()
        {
            if (!enabled) return;
            ResetState();
            enabled = false;
            InputSystem.EnabledActions.Remove(this);
        }

        public TValue ReadValue<TValue>() where TValue : struct => _value is TValue v ? v : default;

        public bool IsPressed() => _pressed;

        public bool WasPressedThisFrame() => _pressFrame == Time.frameCount;

        public bool WasReleasedThisFrame() => _releaseFrame == Time.frameCount;

        internal void OnControlChanged(InputControl control)
        {
            if (!Accepts(control.device)) return;
            var magnitude = control.Magnitude;
            // Another control at rest does not take the action from the one that holds it.
            if (magnitude == 0f && activeControl != null && activeControl != control) return;

            _value = control.Value;
            activeControl = control;
            var wasPressed = _pressed;
            _pressed = magnitude >= InputControl.PressPoint;
            if (_pressed && !wasPressed) _pressFrame = Time.frameCount;
            if (!_pressed && wasPressed) _releaseFrame = Time.frameCount;

            if (magnitude == 0f)
                return;

            if (type == InputActionType.Button && (!_pressed || wasPressed)) return;
            performed?.Invoke(new CallbackContext(this));
            InputSystem.RaiseActionChange(this, InputActionChange.ActionPerformed);
        }

        /// <summary>Back to rest: no value, not pressed.</summary>
        internal void ResetState()
        {
            _value = null;
            _pressed = false;
            _pressFrame = _releaseFrame = -1;
            activeControl = null;
        }

        private bool Accepts(InputDevice device)
        {
            var user = actionMap?.asset?.User ?? default;
            if (!user.valid) return true;
            foreach (var paired in user.pairedDevices)
                if (paired == device) return true;
            return false;
        }

        public override string ToString() => actionMap != null ? $"{actionMap.name}/{name}" : name;

        public readonly struct CallbackContext
        {
            internal CallbackContext(InputAction action)
            {
            }
        }
    }
}
