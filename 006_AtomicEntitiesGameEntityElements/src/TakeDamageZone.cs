/*
 * Cooldown zone that raises OnInteracted only when idle, ignoring interactions while the cooldown
 * runs.
 */
using UnityEngine;
using AtomicEntities.GameEntity.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class TakeDamageZone : CooldownInteractableZone
    {
        [SerializeField] private int _damage = 1;

        public override void Interact(IGameEntity interactor)
        {
            if (!IsIdle)
                return;

            InvokeInteracted(interactor);
        }
    }
}
