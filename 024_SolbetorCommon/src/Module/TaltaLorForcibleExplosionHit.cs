/*
 * Finds the forcible objects inside a sphere around a hit point and hands each one the weapon's
 * event data, so each can apply its own damage and force. WeaponEventArgs and HitPoint must be set
 * before ExecuteExplosion runs. ExecuteExplosion takes the radius from the weapon config and moves
 * this object to the hit point. It then gathers colliders into a reused buffer, reduces them to
 * distinct rigidbodies that carry an ITaltaLorWeaponForcible component, and passes that list to
 * ApplyEffects.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public class TaltaLorForcibleExplosionHit : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Size of the overlap buffer. Unity's non-allocating overlap stops at this many colliders,
        /// so any colliders beyond 32 in the sphere are not reported.
        /// </summary>
        private const int MaxColliders = 32;

        public float radius = 5f;
        public LayerMask layerMask = ~0;
        public QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Ignore;
        public TaltaLorWeaponEventArgs WeaponEventArgs { get; set; }
        public Vector3 HitPoint { get; set; }

        private readonly List<ITaltaLorWeaponForcible> _forcibleList = new(MaxColliders);
        private readonly HashSet<Rigidbody> _processedBodies = new();
        private Collider[] _hitColliders;

        private void Awake()
        {
            _hitColliders = new Collider[MaxColliders];
        }

        public void ExecuteExplosion()
        {
            // The inspector radius is overwritten on every call, so the config's forceRadius is
            // the value that counts.
            radius = WeaponEventArgs.WeaponConfigArgs.forceRadius;
            transform.position = HitPoint;

            _forcibleList.Clear();
            _processedBodies.Clear();

            int hitCount = Physics.OverlapSphereNonAlloc(
                transform.position,
                radius,
                _hitColliders,
                layerMask,
                triggerInteraction
            );

            for (int i = 0; i < hitCount; i++)
            {
                Collider col = _hitColliders[i];
                if (col == null)
                {
                    continue;
                }

                Rigidbody body = col.attachedRigidbody;
                // A body with several colliders shows up once per collider. HashSet.Add returns
                // false after the first one, so each rigidbody is gathered at most once per
                // explosion.
                if (body && _processedBodies.Add(body))
                {
                    if (body.TryGetComponent<ITaltaLorWeaponForcible>(out var forcible))
                    {
                        _forcibleList.Add(forcible);
                    }
                }
            }

            ApplyEffects(WeaponEventArgs);
        }

        private void ApplyEffects(TaltaLorWeaponEventArgs weaponEventArgs)
        {
            foreach (ITaltaLorWeaponForcible item in _forcibleList)
            {
                item.AddForcibleForce(HitPoint, weaponEventArgs);
            }
        }
    }
}
