// Stand-in for UnityEngine.Input (the legacy input manager) and KeyCode: keys read from the Input System's keyboard,
// mouse buttons and the "Mouse X", "Mouse Y" and "Mouse ScrollWheel" axes from its mouse.
using System;
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A,
        C,
        D,
        E,
        M,
        N,
        P,
        Q,
        S,
        W,
        Z,
        Space,
        Tab,
        LeftControl,
        LeftShift
    }

    /// <summary>
    /// With input handling set to both systems, the legacy keys and the Input System read the same keyboard: a key
    /// is the keyboard control of its name (Keyboard.current.Press("E")).
    /// </summary>
    public static class Input
    {
        public static bool anyKey => Keys().Any(c => c.IsPressed());

        public static bool GetKey(KeyCode key) => Key(key)?.IsPressed() == true;

        /// <summary>True in the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            var control = Key(key);
            return control != null && control.IsPressed() && control.PressFrame == Time.frameCount;
        }

        /// <summary>True in the frame the key went up.</summary>
        public static bool GetKeyUp(KeyCode key)
        {
            var control = Key(key);
            return control != null && !control.IsPressed() && control.ReleaseFrame == Time.frameCount;
        }

        /// <summary>Button 0 is the left mouse button, 1 the right, 2 the middle.</summary>
        public static bool GetMouseButton(int button) => MouseButton(button)?.IsPressed() == true;

        public static bool GetMouseButtonDown(int button)
        {
            var control = MouseButton(button);
            return control != null && control.IsPressed() && control.PressFrame == Time.frameCount;
        }

        /// <summary>The mouse's delta (x, y) and scroll (y) as this frame holds them; no smoothing.</summary>
        public static float GetAxis(string axisName)
        {
            var mouse = Mouse.current;
            switch (axisName)
            {
                case "Mouse X": return mouse?.delta.ReadValue().x ?? 0f;
                case "Mouse Y": return mouse?.delta.ReadValue().y ?? 0f;
                case "Mouse ScrollWheel": return mouse?.scroll.ReadValue().y ?? 0f;
                default: throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        private static InputControl MouseButton(int button)
        {
            var mouse = Mouse.current;
            return mouse == null ? null : button == 0 ? mouse.leftButton : button == 1 ? mouse.rightButton : button == 2 ? mouse.middleButton : null;
        }

        private static InputControl[] Keys() =>
            Keyboard.current?.allControls.Where(c => c != Keyboard.current.anyKey).ToArray() ?? new InputControl[0];

        private static InputControl Key(KeyCode key) => Keys().FirstOrDefault(c => c.name == key.ToString());
    }
}
