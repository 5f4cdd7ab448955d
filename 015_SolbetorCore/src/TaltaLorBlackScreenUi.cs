/*
 * Paints the image pure black, with its alpha set to the given value: 0 is fully clear and 1 is
 * fully opaque.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core {
    public sealed class TaltaLorBlackScreenUi : TaltaLorMonoBehaviour {
        [SerializeField] private Image _image;

        public void SetTransparency(float progress) {
            _image.color = new Color(0, 0, 0, progress);
        }
    }
}
