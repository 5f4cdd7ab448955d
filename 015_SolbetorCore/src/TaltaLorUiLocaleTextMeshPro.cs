/*
 * Shows the localized text for one serialized key in the sibling TextMeshProUGUI. It fetches the
 * localization service on enable, refreshes at once, and refreshes again on each locale change
 * until disabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core {
    /// <summary>
    /// 텍스트 지역화
    /// </summary>
    [RequireComponent(typeof(TextMeshProUGUI))]
    public sealed class TaltaLorUiLocaleTextMeshPro : TaltaLorMonoBehaviour {
        [SerializeField] string _localeKeyword = default;
        TextMeshProUGUI _text = default;
        ITaltaLorLocalization _localization = default;

        void Awake() => _text = GetComponent<TextMeshProUGUI>();

        void OnEnable() {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            _localization.OnLocaleChanged += Refresh;
            Refresh();
        }

        void OnDisable() {
            if (_localization == null) {
                return;
            }
            _localization.OnLocaleChanged -= Refresh;
            _localization = null;
        }

        void Refresh() {
            if (_localization == null) {
                return;
            }

            var got = _localization.Get(_localeKeyword);
            // Whatever Get returns for the key is assigned as is; this component adds no fallback
            // for a missing key.
            _text.text = got;

            if (isDebugging) {
                TaltaLorDebug.Log(this, "Key = " + _localeKeyword + ", Value = " + got);
            }
        }

        public TextMeshProUGUI GetTextMeshProUGUI() {
            // Null until Awake has run.
            return _text;
        }
    }
}
