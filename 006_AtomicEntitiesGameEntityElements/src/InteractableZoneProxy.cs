/*
 * Relays a zone held on another object in both directions: Interact calls go to the referenced
 * zone, and while this component is enabled the zone's OnInteracted is raised again as this
 * proxy's own event.
 */
using System;
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class InteractableZoneProxy : TaltaLorMonoBehaviour, IInteractable
    {
        [SerializeField] private BaseInteractableZone _interactableZone;

        public event Action<IGameEntity> OnInteracted;

        private void OnEnable()
        {
            _interactableZone.OnInteracted += HandleInteracted;
        }

        private void OnDisable()
        {
            // Unsubscribing on disable stops relaying while disabled and avoids a second handler
            // after re-enabling.
            _interactableZone.OnInteracted -= HandleInteracted;
        }

        private void HandleInteracted(IGameEntity interactor)
        {
            OnInteracted?.Invoke(interactor);
        }

        public void Interact(IGameEntity interactor)
        {
            _interactableZone.Interact(interactor);
        }
    }
}
