// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: colour, material and raycast flag of a UI element (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        public RectTransform rectTransform => transform as RectTransform;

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
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
