/*
 * Builds the level selection panel, but only once the panel menu raises OnConfig. That event
 * supplies the config whose LevelSceneNames fill a dropdown. A load button then loads the scene at
 * the dropdown's current index through the YuGfSceneManager singleton. Awake subscribes to the
 * event, and OnDestroy removes both that subscription and the button listener.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfLevelPanel : TaltaLorMonoBehaviour
    {
        [SerializeField] YuGfPanelMenu _panelMenu;
        [SerializeField] YuGfDropdown _dropdownPrefab;
        [SerializeField] YuGfButton _buttonPrefab;

        YuGfButton _loadButton;
        YuGfBootstrapConfig _config;
        YuGfDropdown _dropdown;
        ITaltaLorLocalization _localization;
        #region UNITY

        private void Awake()
        {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            
            _panelMenu.OnConfig += PanelMenuOnOnConfig;
        }

        #endregion

        #region EVENT

        private void PanelMenuOnOnConfig(YuGfBootstrapConfig config)
        {
            _config = config;
            // The list starts on index 0, the first scene name.
            _dropdown = _dropdownPrefab.CreateEnumDropdown(transform, _localization.Get("level_label"), config.LevelSceneNames, 0, OnLevel);

            _loadButton = Instantiate(_buttonPrefab, transform);
            _loadButton.label.text = _localization.Get("load_game_button");
            _loadButton.button.onClick.AddListener(OnLoadClick);
            
            ((RectTransform)_loadButton.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200);
        }

        private void OnLoadClick()
        {
            // The scene is picked from the dropdown value at click time, not from OnLevel. For
            // example, choosing the third option gives index 2, which loads LevelSceneNames[2].
            int index = _dropdown.SelectedIndex;
            string sceneName = _config.LevelSceneNames[index];

            TaltaLorSingletonBase<YuGfSceneManager>.Instance.LoadScene(sceneName);
        }

        private void OnLevel(int index)
        {
        }
        
        private void OnDestroy()
        {
            _loadButton.button.onClick.RemoveListener(OnLoadClick);
            _panelMenu.OnConfig -= PanelMenuOnOnConfig;
            transform.Clear();
        }
        #endregion
    }
}
