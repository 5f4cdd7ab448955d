/*
 * One-shot pickup zone whose on/off switch is stored as the collider's isTrigger flag; an allowed
 * Interact raises OnInteracted and then deactivates the GameObject.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class CollectZone : BaseInteractableZone, ICollectZone
    {
        public GameObject GameObject => gameObject;

        public bool CollectEnabled
        {
            // Turning collection off makes the collider solid instead of disabling it.
            get => Collider.isTrigger;
            set => UpdateColliderEnabled(value);
        }

        private void UpdateColliderEnabled(bool value)
        {
            Collider.isTrigger = value;
        }

        public override void Interact(IGameEntity interactor)
        {
            if (!CollectEnabled)
                return;

            InvokeInteracted(interactor);
            // Deactivating after the event lets listeners still see the zone active.
            gameObject.SetActive(false);
        }
    }
}
