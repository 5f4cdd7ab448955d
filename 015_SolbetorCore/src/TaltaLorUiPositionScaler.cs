/*
 * Scales the anchored positions of the listed children by the ratio of the target height from the
 * nearest TaltaLorUiSetHeight to this Image's sprite height. Starting positions are captured in
 * Awake, and each LateUpdate scales from them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core
{
    public sealed class TaltaLorUiPositionScaler : TaltaLorMonoBehaviour
    {
        [SerializeField] RectTransform[] _children;

        Image _image;
        TaltaLorUiSetHeight _setHeight;
        Vector2[] _initialPositions;

        float TargetHeight => _setHeight.Height;
        float OriginalHeight => _image.sprite.rect.height;

        private void Awake()
        {
            _image = GetComponent<Image>();
            _setHeight = GetComponentInParent<TaltaLorUiSetHeight>();

            _initialPositions = new Vector2[_children.Length];

            for (int i = 0; i < _children.Length; i++)
            {
                _initialPositions[i] = _children[i].anchoredPosition;
            }
        }

        private void LateUpdate()
        {
            float scale = TargetHeight / OriginalHeight;

            for (int i = 0; i < _children.Length; i++)
            {
                // Scaling from the stored start keeps results from compounding frame to frame:
                // (10,20) at scale 1.5 is always (15,30).
                _children[i].anchoredPosition = _initialPositions[i] * scale;
            }
        }
    }
}
