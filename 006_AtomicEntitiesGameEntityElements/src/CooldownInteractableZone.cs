/*
 * Adds a cooldown to interactable zones: each raised interaction sets a timer that Update counts
 * down, and IsIdle stays false until it reaches zero. With _onceInteract set, the zone deactivates
 * after its first interaction.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public abstract class CooldownInteractableZone : BaseInteractableZone
    {
        [SerializeField] private float _cooldown = 1.0f;
        [SerializeField] private bool _onceInteract;
        private float _tickTimer;

        public override bool IsIdle => _tickTimer <= 0f;

        private void Update()
        {
            if (_tickTimer < 0f)
                return;

            _tickTimer -= Time.deltaTime;

            // E.g. cooldown 1.0 with 0.4-second frames: 0.6, 0.2, then -0.2 clamped to 0, idle
            // again on the third frame.
            if (_tickTimer <= 0f)
                _tickTimer = 0f;
        }

        protected override void InvokeInteracted(IGameEntity interactor)
        {
            base.InvokeInteracted(interactor);

            // Cooldown timer is now active.
            _tickTimer = _cooldown;

            if (_onceInteract)
                gameObject.SetActive(false);
        }
    }
}
