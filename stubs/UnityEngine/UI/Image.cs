// Stand-in for UnityEngine.UI.Image: a UI graphic showing a sprite, with its type and fill settings.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ILayoutSource
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        [SerializeField] private Sprite _sprite;
        [SerializeField] private Type _type = Type.Simple;
        [SerializeField] private bool _preserveAspect;
        [SerializeField] private FillMethod _fillMethod = FillMethod.Radial360;
        [SerializeField] private float _fillAmount = 1f;
        [SerializeField] private bool _fillClockwise = true;
        [SerializeField] private int _fillOrigin;
        [SerializeField] private float _pixelsPerUnitMultiplier = 1f;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        public Type type
        {
            get => _type;
            set => _type = value;
        }

        public bool preserveAspect
        {
            get => _preserveAspect;
            set => _preserveAspect = value;
        }

        public FillMethod fillMethod
        {
            get => _fillMethod;
            set => _fillMethod = value;
        }

        /// <summary>Clamped to 0..1; shown only by the Filled type.</summary>
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        public bool fillClockwise
        {
            get => _fillClockwise;
            set => _fillClockwise = value;
        }

        public int fillOrigin
        {
            get => _fillOrigin;
            set => _fillOrigin = value;
        }

        public float pixelsPerUnitMultiplier
        {
            get => _pixelsPerUnitMultiplier;
            set => _pixelsPerUnitMultiplier = Mathf.Max(0.01f, value);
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
