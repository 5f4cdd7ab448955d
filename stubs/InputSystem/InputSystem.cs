// Stand-in for UnityEngine.InputSystem.InputSystem: the devices, their change and action change events, and the update
// that lands the device side's values on controls and actions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        private static readonly List<InputDevice> Devices = new();
        private static readonly Queue<(InputControl Control, object Value)> Events = new();

        /// <summary>Actions that are enabled; a control change reaches those named like the control.</summary>
        internal static readonly List<InputAction> EnabledActions = new();

        public static IReadOnlyList<InputDevice> devices => Devices;
        public static InputSettings settings { get; } = new InputSettings();

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;
        public static event Action<object, InputActionChange> onActionChange;

        public static T AddDevice<T>(string name = null) where T : InputDevice, new()
        {
            var device = new T { name = name ?? typeof(T).Name };
            Devices.Add(device);
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
            return device;
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (!Devices.Remove(device)) return;
            Users.InputUser.UnpairFromAll(device);
            onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
        }

        /// <summary>The device of this type added last (Unity's is the one used last).</summary>
        internal static T Current<T>() where T : InputDevice => Devices.OfType<T>().LastOrDefault();

        /// <summary>
        /// Lands the queued control values of the devices present, in order, and updates the actions that read them. The stand-in's player
        /// loop runs it at the start of each frame; a press counts as this frame's from then on.
        /// </summary>
        public static void Update()
        {
            while (Events.Count > 0)
            {
                var (control, value) = Events.Dequeue();
                if (!Devices.Contains(control.device)) continue;
                var wasPressed = control.IsPressed();
                control.Value = value;
                if (!wasPressed && control.IsPressed()) control.PressFrame = Time.frameCount;
                if (wasPressed && !control.IsPressed()) control.ReleaseFrame = Time.frameCount;
                foreach (var action in EnabledActions.Where(a => a.name == control.name).ToArray())
                    action.OnControlChanged(control);
            }
        }

        internal static void Queue(InputControl control, object value) => Events.Enqueue((control, value));

        internal static void RaiseActionChange(object actionOrMap, InputActionChange change) => onActionChange?.Invoke(actionOrMap, change);

        /// <summary>
        /// Between tests: pending values are dropped and every control and action returns to rest. Devices, users,
        /// enabled maps and subscribers stay, as within one run of the game.
        /// </summary>
        internal static void ResetState()
        {
            Events.Clear();
            foreach (var control in Devices.SelectMany(d => d.allControls))
                control.Value = Activator.CreateInstance(control.Value.GetType());
            foreach (var action in EnabledActions)
                action.ResetState();
        }
    }

    public sealed class InputSettings
    {
        public enum UpdateMode
        {
            ProcessEventsInDynamicUpdate = 1
        }

        public UpdateMode updateMode { get; set; } = UpdateMode.ProcessEventsInDynamicUpdate;
    }

    public enum InputDeviceChange
    {
        Added,
        Removed,
        Disconnected,
        Reconnected
    }

    public enum InputActionChange
    {
        ActionPerformed
    }
}
