/*
 * A menu button view that shows the localized title of one ButtonDef, takes its color block and
 * text colors from the bootstrap config, and re-raises Unity's click as OnClick carrying that
 * ButtonDef. YuGfMenuController instantiates it, calls SetButtonDef and subscribes to OnClick.
 * Select and deselect events from the event system switch the text between its selected and normal
 * color.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfButtonMenu : TaltaLorDebugSelection
    {
        [SerializeField] private LayoutElement _layoutElement;
        [SerializeField] private Image _image;
        [SerializeField] private Button _button;
        [SerializeField] private TMP_Text _text;
        public Button Button => _button;
        
        public YuGfMenuButtonsConfig.ButtonDef ButtonDef => _buttonDef;
        public event Action<YuGfMenuButtonsConfig.ButtonDef> OnClick;

        private YuGfMenuButtonsConfig.ButtonDef _buttonDef;

        private YuGfBootstrap _gameFlowBootstrap;
        private ITaltaLorLocalization _localization;

        private void Awake()
        {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            _gameFlowBootstrap = TaltaLorSingletonBase<YuGfBootstrap>.Instance;
            _button.colors = _gameFlowBootstrap.Config.menuCanvasSettings.buttonColorBlock;
            
            _button.onClick.AddListener(OnButtonClicked);

            UpdateColor(false);
        }

        private void OnDestroy() => _button.onClick.RemoveListener(OnButtonClicked);

        /// <summary>
        /// Awake must have run first, because the title is looked up through _localization. A null
        /// def leaves the prefab's text as it is.
        /// </summary>
        public void SetButtonDef(YuGfMenuButtonsConfig.ButtonDef buttonDef)
        {
            _buttonDef = buttonDef;
            UpdateButtonInfo();
        }

        private void UpdateButtonInfo()
        {
            if (_buttonDef == null) return;
            _text.text = _localization.Get(_buttonDef.title);
        }

        /// <summary>
        /// Resets the text to the normal color, then raises OnClick with the stored def, which is
        /// null if SetButtonDef was never called.
        /// </summary>
        private void OnButtonClicked()
        {
            UpdateColor(false);
            OnClick?.Invoke(_buttonDef);
        }

        public override void OnSelect(BaseEventData eventData) => UpdateColor(true);

        public override void OnDeselect(BaseEventData eventData) => UpdateColor(false);

        private void UpdateColor(bool selected)
        {
            _text.color = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.menuCanvasSettings.GetTextColor(selected);
        }
    }
}
