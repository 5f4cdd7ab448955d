/*
 * Sets the sibling Image's sprite for the current locale of the application's localization service
 * and uses a default sprite for locales with no entry. While enabled, it refreshes on every locale
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core {
    /// <summary>
    /// 그래픽 지역화
    /// </summary>
    [RequireComponent(typeof(Image))]
    public sealed class TaltaLorUiLocaleImage : TaltaLorMonoBehaviour {
        [SerializeField] Sprite _defaultSprite = default;
        [SerializeField] TaltaLorSerializableDictionary<string, Sprite> _localeSprites = default;
        Image _image = default;
        ITaltaLorLocalization _localization = default;

        void Awake() => _image = GetComponent<Image>();

        void OnEnable() {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            // Subscribed in OnEnable and removed in OnDisable, so a disabled component holds no
            // handler and picks up the current locale on re-enable through the immediate Refresh.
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
            if (!_localeSprites.TryGetValue(_localization.Locale, out var sprite)) {
                // 기본 이미지로
                _image.sprite = _defaultSprite;
                return;
            }
            _image.sprite = sprite;
        }
    }
}
