/*
 * Forwards the entity's selected flag to inspector UnityEvents: a change event that carries the
 * value, plus separate select and unselect events. While the entity is enabled, the installer
 * subscribes and immediately replays the current value, so views start in the right state.
 * Disabling unsubscribes.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using UnityEngine.Events;

namespace AtomicEntities.GameEntity.Elements
{
    public class SelectableViewInstaller : Core.SceneGameEntityInstaller
    {
        private const string UnityEventsGroup = "Unity Events";
        
        [SerializeField]
        UnityEvent<bool> _onChange;
        
        [SerializeField]
        UnityEvent _onSelect;
        
        [SerializeField]
        UnityEvent _onUnSelect;

        public override void Install(Core.IGameEntity entity)
        {
            entity.WhenEnable(() =>
            {
                entity.GetSelectableSelected().Subscribe(OnSelectableSelected);
                OnSelectableSelected(entity.GetSelectableSelected().Value);
            });
            
            entity.WhenDisable(() =>
            {
                entity.GetSelectableSelected().Unsubscribe(OnSelectableSelected);
            });
            
            
        }

        /// <summary>
        /// Subclasses may override this to change or extend the response.
        /// </summary>
        protected virtual void OnSelectableSelected(bool selected)
        {
            _onChange?.Invoke(selected);

            if (selected)
                _onSelect?.Invoke();
            else
                _onUnSelect?.Invoke();
        }
    }
}
