/*
 * Cooldown zone that raises OnInteracted only when idle, so calls during the cooldown are ignored.
 */
using UnityEngine;
using AtomicEntities.GameEntity.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class HealingZone : CooldownInteractableZone
    {
        [SerializeField] private int _heal = 1;

        public override void Interact(IGameEntity interactor)
        {
            if (!IsIdle)
                return;

            InvokeInteracted(interactor);
        }
    }
}
