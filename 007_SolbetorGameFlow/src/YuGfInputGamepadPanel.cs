/*
 * Builds the gamepad panel: three sensitivity sliders for move, look and zoom, each created under
 * this transform. Each slider takes its current value and bounds from YuInInput.GamepadSettings,
 * and a lambda writes every change straight back to that setting. No state is kept besides the
 * localization service, which every label needs.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.GameFlow
{
    public sealed class YuGfInputGamepadPanel : TaltaLorMonoBehaviour
    {
        [SerializeField] YuGfPanelMenu _panelMenu;
        [SerializeField] YuGfSliderWithVolume _sliderWithVolumePrefab;

        ITaltaLorLocalization _localization;

        #region UNITY FUNCTIONS

        private void Awake()
        {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();

            // Min and max come from the settings object, so the slider range matches the bounds
            // that setting defines; the 0 to 1 defaults of CreateSlider are not used by any call
            // here.
            CreateSlider(_localization.Get("move_sensitivity_label"),
                YuInInput.GamepadSettings.MoveSensitivity,
                value => { YuInInput.GamepadSettings.MoveSensitivity = value; },
                YuInInput.GamepadSettings.MoveMinValue,
                YuInInput.GamepadSettings.MoveMaxValue);

            CreateSlider(_localization.Get("look_sensitivity_label"),
                YuInInput.GamepadSettings.LookSensitivity,
                value => { YuInInput.GamepadSettings.LookSensitivity = value; },
                YuInInput.GamepadSettings.LookMinValue,
                YuInInput.GamepadSettings.LookMaxValue);

            CreateSlider(_localization.Get("zoom_sensitivity_label"),
                YuInInput.GamepadSettings.ZoomSensitivity,
                value => { YuInInput.GamepadSettings.ZoomSensitivity = value; },
                YuInInput.GamepadSettings.ZoomMinValue,
                YuInInput.GamepadSettings.ZoomMaxValue);
        }
        
        #endregion

        #region PRIVATE INTERFACE FUNCTIONS

        private void CreateSlider(string label, float value, UnityEngine.Events.UnityAction<float> callback, float minValue = 0f, float maxValue = 1f)
        {
            // After the helper returns, the row is cast to RectTransform and its height set to 50
            // units while its current anchors are kept, giving all three rows the same height.
            YuGfSliderWithVolume ui = _sliderWithVolumePrefab.CreateSliderWithVolume(transform, label, value, callback, minValue, maxValue);
            ((RectTransform)ui.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);
        }
        
        private void OnDestroy()
        {
            transform.Clear();
        }

        #endregion
    }
}
