/*
 * The EventSystem calls these handlers on selection changes; each logs the object's name with the
 * component as context, and only while isDebugging is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Solbetor.Core
{
    /// <summary>
    /// Selectable UI element that logs its selection changes while debugging.
    /// </summary>
    public abstract class TaltaLorDebugSelection : TaltaLorMonoBehaviour, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// An override that skips the base call also skips this log.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData)
        {
            if (isDebugging)
            {
                Debug.Log($"{name}: selected", this);
            }
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            if (isDebugging)
            {
                Debug.Log($"{name}: deselected", this);
            }
        }
    }
}
