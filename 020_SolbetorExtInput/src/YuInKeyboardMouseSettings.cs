/*
 * Keeps the keyboard-and-mouse look and zoom sensitivities, reading them from player prefs in the
 * constructor. Fallbacks come from the first YuInInputConfig asset under an "Input" Resources
 * folder. Each setter skips a value approximately equal to the current one. Otherwise it saves the
 * new value under its key and raises Changed with the property name. The min and max fields are
 * public values that the setters do not read.
 */
using System;
using System.Linq;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public sealed class YuInKeyboardMouseSettings
    {
        /// <summary>
        /// Shared by all instances and loaded once when the type initializes. Its KeyboardMouse
        /// block supplies the defaults used when a key has never been saved.
        /// </summary>
        public static YuInInputConfig DefaultSettings { get; } = Resources.LoadAll<YuInInputConfig>("Input").FirstOrDefault();
        private const string LookSensitivityKey = "Input.Keyboard.LookSensitivity";
        private const string ZoomSensitivityKey = "Input.Keyboard.ZoomSensitivity";

        private float _lookSensitivity;
        private float _zoomSensitivity;

        public YuInKeyboardMouseSettings()
        {
            Load();
        }

        public event Action<string> Changed;

        public float LookSensitivity
        {
            get => _lookSensitivity;
            set
            {
                // Skipping near-equal values avoids a prefs write and an event when a bound
                // control reports the same value again.
                if (Mathf.Approximately(_lookSensitivity, value)) return;

                _lookSensitivity = value;
                TaltaLorPlayerPrefsHelper.SetParameter(LookSensitivityKey, value);
                Changed?.Invoke(nameof(LookSensitivity));
            }
        }

        public float LookMaxValue = 2;
        public float LookMinValue = 0;

        public float ZoomSensitivity
        {
            get => _zoomSensitivity;
            set
            {
                if (Mathf.Approximately(_zoomSensitivity, value)) return;

                _zoomSensitivity = value;
                TaltaLorPlayerPrefsHelper.SetParameter(ZoomSensitivityKey, value);
                Changed?.Invoke(nameof(ZoomSensitivity));
            }
        }

        public float ZoomMaxValue = 2;
        public float ZoomMinValue = 0;

        /// <summary>
        /// Assigns the fields directly rather than through the setters, so loading writes nothing
        /// back and raises no Changed event.
        /// </summary>
        private void Load()
        {
            _lookSensitivity = TaltaLorPlayerPrefsHelper.GetParameter(
                LookSensitivityKey,
                DefaultSettings.KeyboardMouse.lookSensitivity);

            _zoomSensitivity = TaltaLorPlayerPrefsHelper.GetParameter(
                ZoomSensitivityKey,
                DefaultSettings.KeyboardMouse.zoomSensitivity);
        }
    }
}
