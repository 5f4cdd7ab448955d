/*
 * Editor-creatable asset of sensitivity multipliers in a keyboard-and-mouse group and a gamepad
 * group, each value defaulting to 1.0.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    [CreateAssetMenu(
        fileName = "YuInInputConfig",
        menuName = "Solbetor/Input/New YuInInputConfig")]
    public sealed class YuInInputConfig : TaltaLorScriptableObject
    {
        [System.Serializable]
        public class TaltaLorKeyboardMouse
        {
            public float lookSensitivity = 1.0f;
            public float zoomSensitivity = 1.0f;
        }

        [System.Serializable]
        public class TaltaLorGamepad
        {
            /// <summary>
            /// Only the gamepad group carries a move sensitivity.
            /// </summary>
            public float moveSensitivity = 1.0f;
            public float lookSensitivity = 1.0f;
            public float zoomSensitivity = 1.0f;
        }

        public TaltaLorKeyboardMouse KeyboardMouse = new TaltaLorKeyboardMouse();
        public TaltaLorGamepad Gamepad = new TaltaLorGamepad();
    }
}
