// Stand-in for the Input System's controls (UnityEngine.InputSystem.Controls): values a device holds, read by the game.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// One control of a device. Its value is set by the device side (InputDevice.Press/Release/Set) and lands when
    /// InputSystem.Update processes it, at the start of each frame.
    /// </summary>
    public abstract class InputControl
    {
        /// <summary>A button counts as pressed from this actuation on.</summary>
        internal const float PressPoint = 0.5f;

        internal InputControl(InputDevice device, string name)
        {
            this.device = device;
            this.name = name;
        }

        public string name { get; }
        public InputDevice device { get; }

        internal abstract object Value { get; set; }

        /// <summary>The frame in which the control last went down, for the legacy Input's GetKeyDown.</summary>
        internal int PressFrame { get; set; } = -1;

        /// <summary>The frame in which the control last went up, for the legacy Input's GetKeyUp.</summary>
        internal int ReleaseFrame { get; set; } = -1;

        internal float Magnitude => Value switch
        {
            Vector2 v => v.magnitude,
            float f => Mathf.Abs(f),
            _ => 0f
        };

        public bool IsPressed() => Magnitude >= PressPoint;
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        private TValue _value;

        internal InputControl(InputDevice device, string name) : base(device, name) { }

        internal override object Value
        {
            get => _value;
            set => _value = (TValue)value;
        }

        public TValue ReadValue() => _value;
    }

    public enum TouchPhase
    {
        None
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        internal AxisControl(InputDevice device, string name) : base(device, name) { }
    }

    public class ButtonControl : AxisControl
    {
        internal ButtonControl(InputDevice device, string name) : base(device, name) { }

        public bool isPressed => IsPressed();
    }

    public class Vector2Control : InputControl<Vector2>
    {
        internal Vector2Control(InputDevice device, string name) : base(device, name) { }
    }

    /// <summary>True while any of the keyboard's buttons is pressed.</summary>
    public sealed class AnyKeyControl : ButtonControl
    {
        internal AnyKeyControl(InputDevice device) : base(device, "anyKey") { }

        internal override object Value
        {
            get
            {
                foreach (var c in device.allControls)
                    if (c != this && c is ButtonControl && c.IsPressed()) return 1f;
                return 0f;
            }
            set { }
        }
    }

    public sealed class TouchPhaseControl : InputControl<TouchPhase>
    {
        internal TouchPhaseControl(InputDevice device, string name) : base(device, name) { }
    }

    public sealed class TouchControl
    {
        internal TouchControl(InputDevice device, int index)
        {
            press = device.Add(new ButtonControl(device, $"touch{index}/press"));
            position = device.Add(new Vector2Control(device, $"touch{index}/position"));
            phase = device.Add(new TouchPhaseControl(device, $"touch{index}/phase"));
        }

        public ButtonControl press { get; }
        public Vector2Control position { get; }
        public TouchPhaseControl phase { get; }
    }
}
