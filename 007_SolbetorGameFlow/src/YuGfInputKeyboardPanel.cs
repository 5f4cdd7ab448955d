/*
 * Builds the keyboard and mouse panel: look and zoom sensitivity sliders under this transform.
 * Each slider takes its current value and bounds from YuInInput.KeyboardMouseSettings, and a
 * lambda writes changes straight back to that setting. The localization service is fetched first
 * because the labels come from it.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.GameFlow
{
    public sealed class YuGfInputKeyboardPanel : TaltaLorMonoBehaviour
    {
        [SerializeField] YuGfPanelMenu _panelMenu;
        [SerializeField] YuGfSliderWithVolume _sliderWithVolumePrefab;

        ITaltaLorLocalization _localization;

        #region UNITY FUNCTIONS

        private void Awake()
        {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();

            CreateSlider(_localization.Get("look_sensitivity_label"),
                YuInInput.KeyboardMouseSettings.LookSensitivity,
                (float value) => { YuInInput.KeyboardMouseSettings.LookSensitivity = value; },
                YuInInput.KeyboardMouseSettings.LookMinValue,
                YuInInput.KeyboardMouseSettings.LookMaxValue);

            CreateSlider(_localization.Get("zoom_sensitivity_label"),
                YuInInput.KeyboardMouseSettings.ZoomSensitivity,
                (float value) => { YuInInput.KeyboardMouseSettings.ZoomSensitivity = value; },
                YuInInput.KeyboardMouseSettings.ZoomMinValue,
                YuInInput.KeyboardMouseSettings.ZoomMaxValue);
        }

        #endregion

        #region PRIVATE INTERFACE FUNCTIONS

        private void CreateSlider(string label, float value, UnityEngine.Events.UnityAction<float> callback, float minValue = 0f, float maxValue = 1f)
        {
            // Each row is created by the slider prefab's helper, then its RectTransform height is
            // set to 50 units with anchors kept, so both rows share one height.
            YuGfSliderWithVolume ui = _sliderWithVolumePrefab.CreateSliderWithVolume(transform, label, value, callback, minValue, maxValue);
            ((RectTransform)ui.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);
        }

        private void OnDestroy()
        {
            // On destroy the Clear extension is run on this transform, which parents every row.
            transform.Clear();
        }

        #endregion
    }
}
