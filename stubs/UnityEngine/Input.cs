// Stand-in for UnityEngine.Input (the legacy input manager) and KeyCode: keys read from the Input System's keyboard.
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A,
        D,
        E,
        S,
        W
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

        private static InputControl[] Keys() =>
            Keyboard.current?.allControls.Where(c => c != Keyboard.current.anyKey).ToArray() ?? new InputControl[0];

        private static InputControl Key(KeyCode key) => Keys().FirstOrDefault(c => c.name == key.ToString());
    }
}
