/*
 * Header row placed above a submenu or panel, with its text color taken from the bootstrap config.
 * The Title setter takes a localization key and stores the translated text, so the getter returns
 * that text rather than the key.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public class YuGfTitleMenu : TaltaLorMonoBehaviour
    {
        [SerializeField] private LayoutElement _layoutElement;
        [SerializeField] private Image _image;
        [SerializeField] private TMP_Text _text;

        public string Title
        {
            get => _text.text;
            set => _text.text = _localization.Get(value);
        }
        private ITaltaLorLocalization _localization;

        private void Awake()
        {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            _text.color = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.menuCanvasSettings.textTitleMenuColor;
        }
    }
}
