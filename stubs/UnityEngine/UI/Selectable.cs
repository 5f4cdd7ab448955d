// Stand-in for UnityEngine.UI.Selectable: the base of interactable UI controls (interactable, colours, selection).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Interactable unless its flag is off or an enabled CanvasGroup above it is not interactable. Selecting goes through
    /// EventSystem.current, which sends OnSelect/OnDeselect. Colour transitions are not drawn: colors is only held.
    /// </summary>
    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler, IPointerDownHandler
    {
        [SerializeField] private bool _interactable = true;
        [SerializeField] private ColorBlock _colors = ColorBlock.defaultColorBlock;

        protected Selectable() { }

        public ColorBlock colors
        {
            get => _colors;
            set => _colors = value;
        }

        /// <summary>True between OnSelect and OnDeselect.</summary>

        public virtual bool IsInteractable() => _interactable && CanvasGroup.AllowsInteraction(gameObject);

        /// <summary>Makes this the EventSystem's selection (nothing happens without a current EventSystem or while it is selecting).</summary>
        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData) { }

        public virtual void OnDeselect(BaseEventData eventData) { }

        /// <summary>A left press on an interactable control selects it.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsInteractable()) return;
            var es = EventSystem.current;
            if (es != null && !es.alreadySelecting) es.SetSelectedGameObject(gameObject, eventData);
        }
    }
}
