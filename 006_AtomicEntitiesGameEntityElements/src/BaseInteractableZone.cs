/*
 * Abstract base for interactable zones that holds the zone's collider and its OnInteracted event;
 * subclasses decide in Interact when to raise the event through InvokeInteracted.
 */
using System;
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public abstract class BaseInteractableZone : TaltaLorMonoBehaviour, IInteractable
    {
        [SerializeField] private Collider _collider;
        public Collider Collider => _collider;

        public event Action<IGameEntity> OnInteracted;

        /// <summary>
        /// Plain zones report they are always ready; the cooldown subclass overrides this.
        /// </summary>
        public virtual bool IsIdle => true;

        protected virtual void Reset()
        {
            // Fills an unset collider from the same GameObject when the component is added or
            // edited.
            if (!_collider)
                _collider = GetComponent<Collider>();
        }

        protected virtual void OnValidate()
        {
            if (!_collider)
                _collider = GetComponent<Collider>();
        }

        public abstract void Interact(IGameEntity interactor);

        /// <summary>
        /// Virtual so subclasses can add work around raising the event, as the cooldown zone does.
        /// </summary>
        protected virtual void InvokeInteracted(IGameEntity interactor)
        {
            OnInteracted?.Invoke(interactor);
        }
    }
}
