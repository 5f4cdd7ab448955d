/*
 * Spawns a particle effect from a shared prefab pool at the zone's position and rotation each time
 * the interactable zone on the same GameObject raises OnInteracted. The source's destroy timer is
 * passed to the pool together with the prefab. Awake caches the pool and the zone, and OnEnable
 * and OnDisable manage the subscription.
 */
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;
using Solbetor.GameFlow;

namespace AtomicEntities.GameEntity.Elements
{
    [RequireComponent(typeof(BaseInteractableZone))]
    public sealed class ParticleInteractibleZoneView : TaltaLorMonoBehaviour
    {
        private BaseInteractableZone _interactable;

        [SerializeField] private TaltaLorParticleSystemSource _particle;

        private YuGfPrefabPool _prefabPool;

        private void Awake()
        {
            // The pool instance is read once here and reused for every later spawn.
            _prefabPool = YuGfPrefabPool.Instance;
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
            // Only prefab assets go to the pool; a scene object as source logs an error and spawns
            // nothing.
            if (!_particle.Particle.IsPrefabAsset)
            {
                Debug.LogError("Particle source must be a prefab asset, not a scene object.");
                return;
            }

            _prefabPool.PrefabRentAndReturnDelay(
                 _particle.Particle.source,
                 transform.position,
                 transform.rotation,
                 _particle.Particle.destroyTimer);
        }
    }
}
