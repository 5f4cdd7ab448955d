/*
 * Builds the graphics settings panel: a full-screen toggle and a resolution dropdown, each created
 * under this transform. Each starts from the YuGfGraphic singleton, and its handler writes the
 * choice back to it. The localization service is fetched first because both labels come from it,
 * and on destroy the transform's Clear extension is run.
 */
using UnityEngine;
using Solbetor.Core;
using TaltaLorMonoBehaviour = Solbetor.Core.TaltaLorMonoBehaviour;

namespace Solbetor.GameFlow
{
    public sealed class YuGfGraphicPanel : TaltaLorMonoBehaviour
    {
        [SerializeField] YuGfPanelMenu _panelMenu;
        [SerializeField] YuGfToggle _togglePrefab;
        [SerializeField] YuGfDropdown _dropdownPrefab;
        [SerializeField] YuGfSliderWithVolume _sliderWithVolumePrefab;

        ITaltaLorLocalization _localization;

        #region UNITY FUNCTIONS

        private void Awake()
        {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>(); 
            
            _togglePrefab.CreateToggle(transform, _localization.Get("show_full_screen_label"), TaltaLorSingletonBase<YuGfGraphic>.Instance.FullScreen, OnFullScreen);
            // The dropdown's starting index comes from ExtIndexOf on the current resolution.
            // OnGraphicResolution turns the chosen index back into a value through the same
            // TaltaLorEnumCycle type.
            _dropdownPrefab.CreateEnumDropdown<YuGfGraphic.YuGfGraphicResolution>(transform, _localization.Get("resolution_label"), TaltaLorEnumCycle<YuGfGraphic.YuGfGraphicResolution>.Values, TaltaLorEnum.ExtIndexOf(TaltaLorSingletonBase<YuGfGraphic>.Instance.GraphicResolution), OnGraphicResolution);
        }
        
        #endregion

        #region PRIVATE INTERFACE FUNCTIONS

        /// <summary>
        /// Forwards to the slider prefab's helper with this transform as parent; the bounds default
        /// to 0 and 1 when not given.
        /// </summary>
        private void CreateSlider(string label, float value, UnityEngine.Events.UnityAction<float> callback, float minValue = 0f, float maxValue = 1f)
        {
            _sliderWithVolumePrefab.CreateSliderWithVolume(transform, label, value, callback, minValue, maxValue);
        }

        #endregion

        #region EVENT FUNCTIONS

        private void OnGraphicResolution(int index)
        {
            YuGfGraphic.YuGfGraphicResolution graphicResolution = TaltaLorEnumCycle<YuGfGraphic.YuGfGraphicResolution>.ValueOf(index);
            TaltaLorSingletonBase<YuGfGraphic>.Instance.GraphicResolution = graphicResolution;
        }

        private void OnFullScreen(bool value)
        {
            TaltaLorSingletonBase<YuGfGraphic>.Instance.FullScreen = value;
        }
        
        private void OnDestroy()
        {
            transform.Clear();
        }
        #endregion
    }
}
