using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    /// <summary>
    /// Shows the visual only while the zone is idle and plays an effect on each interaction.
    /// </summary>
    public sealed class VisualizerInteractableZoneView : TaltaLorMonoBehaviour
    {
        [SerializeField] private BaseInteractableZone _interactable;

        [SerializeField] private GameObject _visual;
        [SerializeField] private ParticleSystem _vfx;

        private void OnEnable()
        {
            //Subscribe to the interactable event
            _interactable.OnInteracted += OnInteracted;
            // Syncs the visual with the current state when enabled, without waiting for an event.
            _visual.SetActive(_interactable.IsIdle);
        }

        private void OnDisable()
        {
            //Unsubscribe from the interactable event
            _interactable.OnInteracted -= OnInteracted;
        }

        private void Update()
        {
            // Keeps the visual in sync with the idle state once a cooldown has started or ended.
            if (_visual.activeSelf != _interactable.IsIdle)
                _visual.SetActive(_interactable.IsIdle);
        }

        private void OnInteracted(IGameEntity interactor)
        {
            // For a cooldown zone the timer is set only after listeners run, so at this point
            // IsIdle still reads true.
            _visual.SetActive(_interactable.IsIdle); 
            // Play(true) also plays child particle systems.
            _vfx?.Play(true);
        }
    }
}
