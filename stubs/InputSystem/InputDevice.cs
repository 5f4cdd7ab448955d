// Stand-in for the Input System's devices: InputDevice, Keyboard, Mouse, Gamepad, Touchscreen, Pen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// A device and its controls. The device side (a test, the Player; not a Unity API) drives it by control name:
    /// Press/Release a button, Set a float or Vector2. An action takes the value of the control named like the action
    /// (there are no bindings), so keyboard.Press("Jump") presses every enabled action named Jump that may read the
    /// keyboard. Named controls the game reads directly (e.g. "leftButton", "position", "leftStick") are set the same
    /// way. A change lands when InputSystem.Update runs, at the start of the next frame.
    /// </summary>
    public abstract class InputDevice
    {
        private readonly List<InputControl> _controls = new();

        public string name { get; internal set; }
        public string displayName => name;
        public string layout => GetType().Name;
        public IReadOnlyList<InputControl> allControls => _controls;

        public void Press(string control) => Set(control, 1f);

        public void Release(string control) => Set(control, 0f);

        public void Set<TValue>(string control, TValue value) where TValue : struct
        {
            var c = _controls.FirstOrDefault(x => x.name == control) ?? Add(Create(control, typeof(TValue)));
            InputSystem.Queue(c, value);
        }

        internal T Add<T>(T control) where T : InputControl
        {
            _controls.Add(control);
            return control;
        }

        private InputControl Create(string control, Type valueType)
        {
            if (valueType == typeof(Vector2)) return new Vector2Control(this, control);
            if (valueType == typeof(float)) return new ButtonControl(this, control);
            throw new ArgumentException($"No control '{control}' of {valueType.Name} on {name}.");
        }

        public override string ToString() => $"{displayName} ({layout})";
    }

    public class Keyboard : InputDevice
    {
        public Keyboard() => anyKey = Add(new AnyKeyControl(this));

        public static Keyboard current => InputSystem.Current<Keyboard>();
        public AnyKeyControl anyKey { get; }
    }

    public class Mouse : InputDevice
    {
        public Mouse()
        {
            position = Add(new Vector2Control(this, "position"));
            delta = Add(new Vector2Control(this, "delta"));
            scroll = Add(new Vector2Control(this, "scroll"));
            leftButton = Add(new ButtonControl(this, "leftButton"));
            rightButton = Add(new ButtonControl(this, "rightButton"));
            middleButton = Add(new ButtonControl(this, "middleButton"));
        }

        public static Mouse current => InputSystem.Current<Mouse>();
        public Vector2Control position { get; }
        public Vector2Control delta { get; }
        public Vector2Control scroll { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
    }

    public class Gamepad : InputDevice
    {
        public Gamepad()
        {
            leftStick = Add(new Vector2Control(this, "leftStick"));
            rightStick = Add(new Vector2Control(this, "rightStick"));
            buttonSouth = Add(new ButtonControl(this, "buttonSouth"));
        }

        public static Gamepad current => InputSystem.Current<Gamepad>();
        public static IReadOnlyList<Gamepad> all => InputSystem.devices.OfType<Gamepad>().ToArray();
        public Vector2Control leftStick { get; }
        public Vector2Control rightStick { get; }
        public ButtonControl buttonSouth { get; }
    }

    public class Touchscreen : InputDevice
    {
        private const int TouchCount = 10;

        public Touchscreen()
        {
            var list = new TouchControl[TouchCount];
            for (var i = 0; i < TouchCount; i++) list[i] = new TouchControl(this, i);
            touches = list;
        }

        public static Touchscreen current => InputSystem.Current<Touchscreen>();
        public IReadOnlyList<TouchControl> touches { get; }
        public TouchControl primaryTouch => touches[0];
    }

    public class Pen : InputDevice
    {
        public Pen()
        {
            position = Add(new Vector2Control(this, "position"));
            pressure = Add(new AxisControl(this, "pressure"));
            tip = Add(new ButtonControl(this, "tip"));
        }

        public static Pen current => InputSystem.Current<Pen>();
        public Vector2Control position { get; }
        public AxisControl pressure { get; }
        public ButtonControl tip { get; }
    }
}
