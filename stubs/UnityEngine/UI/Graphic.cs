// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: colour, material and raycast flag of a UI element (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material _defaultMaterial;

        [SerializeField] private Material _material;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _raycastTarget = true;

        public static Material defaultGraphicMaterial =>
            _defaultMaterial ??= new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        public virtual bool raycastTarget
        {
            get => _raycastTarget;
            set => _raycastTarget = value;
        }

        /// <summary>The assigned material, or the default UI material.</summary>
        public virtual Material material
        {
            get => _material != null ? _material : defaultGraphicMaterial;
            set => _material = value;
        }

        public RectTransform rectTransform => transform as RectTransform ?? GetComponent<RectTransform>();

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        /// <summary>The nearest enabled Canvas at or above this element.</summary>
        public Canvas canvas
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled) return c;
                }

                return null;
            }
        }

        /// <summary>Sizes the rect to the graphic's own content; graphics without content keep their size.</summary>
        public virtual void SetNativeSize() { }

        public virtual void SetAllDirty() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool _maskable = true;

        public bool maskable
        {
            get => _maskable;
            set => _maskable = value;
        }
    }
}
