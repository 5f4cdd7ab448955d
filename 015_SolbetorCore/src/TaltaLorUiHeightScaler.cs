/*
 * Scales the listed children each frame by the ratio of the height from the nearest
 * TaltaLorUiSetHeight to this Image's sprite height. Both references are found once in Awake and
 * read in LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core
{
    public sealed class TaltaLorUiHeightScaler : TaltaLorMonoBehaviour
    {
        [SerializeField] RectTransform[] _children;

        Image _image;
        TaltaLorUiSetHeight _setHeight;

        float TargetHeight => _setHeight.Height;
        float OriginalHeight => _image.sprite.rect.height;

        private void Awake()
        {
            _image = GetComponent<Image>();
            // Reads the height from the nearest TaltaLorUiSetHeight on this object or above it.
            _setHeight = GetComponentInParent<TaltaLorUiSetHeight>();
        }

        private void LateUpdate()
        {
            // With a target of 128 and a 64-pixel sprite, every child gets a uniform scale of 2.
            float scale = TargetHeight / OriginalHeight;

            for (int i = 0; i < _children.Length; i++)
            {
                _children[i].localScale = Vector3.one * scale;
            }
        }
    }
}
