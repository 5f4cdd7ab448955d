/*
 * Forwards select and deselect events received by this object to a component on another object
 * that handles the same event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solbetor.Core
{
    public sealed class TaltaLorUiSelectDeselectProxy : TaltaLorMonoBehaviour, ISelectHandler, IDeselectHandler
    {
        [SerializeField] GameObject _source;

        public void OnSelect(BaseEventData eventData)
        {
            // The bool test uses Unity's null check, so a destroyed source is skipped; only the
            // first matching component found receives the event.
            if (_source && _source.TryGetComponent(out ISelectHandler source))
            {
                source.OnSelect(eventData);
            }
        }

        public void OnDeselect(BaseEventData eventData)
        {
            if (_source && _source.TryGetComponent(out IDeselectHandler source))
            {
                source.OnDeselect(eventData);
            }
        }
    }
}
