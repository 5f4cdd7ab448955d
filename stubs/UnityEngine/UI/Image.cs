// Stand-in for UnityEngine.UI.Image: a UI graphic showing a sprite, with its type and fill settings.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ILayoutSource
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1f;
        [SerializeField] private float _pixelsPerUnitMultiplier = 1f;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        /// <summary>Clamped to 0..1; shown only by the Filled type.</summary>
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        /// <summary>Sprite pixels per UI unit: the sprite's pixels-per-unit over the canvas' reference pixels-per-unit.</summary>
        public float pixelsPerUnit
        {
            get
            {
                var spritePpu = _sprite != null ? _sprite.pixelsPerUnit : 100f;
                var c = canvas;
                var referencePpu = c != null ? c.referencePixelsPerUnit : 100f;
                return spritePpu / referencePpu * _pixelsPerUnitMultiplier;
            }
        }

        public float preferredWidth => _sprite != null ? _sprite.rect.width / pixelsPerUnit : 0f;

        public float preferredHeight => _sprite != null ? _sprite.rect.height / pixelsPerUnit : 0f;

        /// <summary>Collapses the anchors to anchorMin and sizes the rect to the sprite's size in UI units.</summary>
        public override void SetNativeSize()
        {
            if (_sprite == null) return;
            var rt = rectTransform;
            if (rt == null) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }

        float ILayoutSource.LayoutMin(int axis) => 0f;

        float ILayoutSource.LayoutPreferred(int axis) => axis == 0 ? preferredWidth : preferredHeight;
    }
}
