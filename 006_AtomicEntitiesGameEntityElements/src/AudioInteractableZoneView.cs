/*
 * Plays an audio composite at this object's position each time the interactable zone on the same
 * GameObject raises OnInteracted.
 */
using AtomicEntities.GameEntity.Core;
using AudioEngine.Composite;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    [RequireComponent(typeof(BaseInteractableZone))]
    public sealed class AudioInteractableZoneView : TaltaLorMonoBehaviour
    {
        private BaseInteractableZone _interactable;

        [SerializeField] private AudioEventComposite _audio;

        private void OnValidate()
        {
            // Rebuilds the composite whenever inspector values change, so edits made in the editor
            // are used by later Play calls.
            _audio.ForceRebuild();
        }

        private void Awake()
        {
            // RequireComponent keeps the zone present, and Awake runs before OnEnable, so the
            // subscription there has a target.
            _interactable = GetComponent<BaseInteractableZone>();
        }

        private void OnEnable()
        {
            _interactable.OnInteracted += OnInteracted;
        }

        private void OnDisable()
        {
            _interactable.OnInteracted -= OnInteracted;
        }

        private void OnInteracted(IGameEntity interactor)
        {
            // The interactor is ignored; only the zone's position matters.
            _audio.Play(transform.position);
        }
    }
}
