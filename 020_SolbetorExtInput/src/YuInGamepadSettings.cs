/*
 * Holds the gamepad move, look and zoom sensitivities, loading each from player prefs at
 * construction. Defaults come from the first YuInInputConfig asset found under an "Input"
 * Resources folder. Each setter ignores a value approximately equal to the current one. Otherwise
 * it stores the value, writes it back under its own key and raises Changed with the property name,
 * so listeners can tell which setting moved. The min and max fields are public values that the
 * setters do not read.
 */
using System;
using System.Linq;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public sealed class YuInGamepadSettings
    {
        private const string MoveSensitivityKey = "Input.Gamepad.MoveSensitivity";
        private const string LookSensitivityKey = "Input.Gamepad.LookSensitivity";
        private const string ZoomSensitivityKey = "Input.Gamepad.ZoomSensitivity";

        private float _moveSensitivity;
        private float _lookSensitivity;
        private float _zoomSensitivity;
        /// <summary>
        /// Shared by all instances and resolved once when the type initializes. Load reads its
        /// Gamepad block, so constructing these settings depends on such an asset being found.
        /// </summary>
        public static YuInInputConfig DefaultSettings { get; } = Resources.LoadAll<YuInInputConfig>("Input").FirstOrDefault();
        public YuInGamepadSettings()
        {
            Load();
        }

        public event Action<string> Changed;

        public float MoveSensitivity
        {
            get => _moveSensitivity;
            set
            {
                // Approximately treats tiny float differences as equal, so a slider reporting
                // nearly the same value causes no save and no event.
                if (Mathf.Approximately(_moveSensitivity, value)) return;

                _moveSensitivity = value;
                TaltaLorPlayerPrefsHelper.SetParameter(MoveSensitivityKey, value);
                Changed?.Invoke(nameof(MoveSensitivity));
            }
        }

        public float MoveMaxValue = 2;
        public float MoveMinValue = 0;

        public float LookSensitivity
        {
            get => _lookSensitivity;
            set
            {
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
        /// Stored values are read straight into the fields, bypassing the setters, so loading
        /// neither writes prefs nor raises Changed; a key never saved falls back to the config
        /// default.
        /// </summary>
        private void Load()
        {
            _moveSensitivity = TaltaLorPlayerPrefsHelper.GetParameter(
                MoveSensitivityKey,
                DefaultSettings.Gamepad.moveSensitivity);

            _lookSensitivity = TaltaLorPlayerPrefsHelper.GetParameter(
                LookSensitivityKey,
                DefaultSettings.Gamepad.lookSensitivity);

            _zoomSensitivity = TaltaLorPlayerPrefsHelper.GetParameter(
                ZoomSensitivityKey,
                DefaultSettings.Gamepad.zoomSensitivity);
        }
    }
}
