/*
 * Holds a height and applies it to this RectTransform's vertical size; the height and position
 * scalers read it as their target.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorUiSetHeight : TaltaLorMonoBehaviour
    {
        [SerializeField] float _height = 128;
        RectTransform _owner;

        public float Height => _height;

        private void Awake()
        {
            _owner = (RectTransform)transform;

            SetHeight(_height);
        }

        /// <summary>
        /// Needs Awake to have run first, since _owner is set there; the size is set with the
        /// current anchors kept.
        /// </summary>
        public void SetHeight(float height)
        {
            _height = height;
            _owner.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _height);
        }
    }
}
