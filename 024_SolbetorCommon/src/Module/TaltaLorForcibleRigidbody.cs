/*
 * A physics body that takes weapon hits. Each hit first damages the optional linked health
 * component, and the rigidbody is pushed only if health is not empty and the body is not
 * kinematic. While enabled, it listens for health running out and can then deactivate its
 * GameObject. It also reports a fixed rigidbody tag through ITaltaLorTaggable.
 */
using Atomic.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    [RequireComponent(typeof(Rigidbody))]
    public class TaltaLorForcibleRigidbody : TaltaLorMonoBehaviour, ITaltaLorWeaponForcible, ITaltaLorTaggable
    {
        [SerializeField] private TaltaLorHealthable _damageable;
        [SerializeField] private Const<float> _multiplier = 1f;
        [SerializeField] private Const<bool> _hideOnHealthEmpty = true;
        
        private Rigidbody _target;

        private void Awake()
        {
            _target = GetComponent<Rigidbody>();
        }

        private void OnEnable()
        {
            if (_damageable != null)
            {
                // Subscribed here and removed in OnDisable, so a disabled object gets no
                // callbacks. Deactivating the object in the handler also triggers that removal.
                _damageable.GetHealth().OnHealthEmpty += HealthOnOnHealthEmpty;
            }
        }

        private void OnDisable()
        {
            if (_damageable != null)
            {
                _damageable.GetHealth().OnHealthEmpty -= HealthOnOnHealthEmpty;
            }
        }

        private void HealthOnOnHealthEmpty()
        {
            if (_hideOnHealthEmpty.Value)
            {
                gameObject.SetActive(false);
            }
        }

        private readonly TaltaLorTaggable _taggable =
            new TaltaLorTaggable(TaltaLorTags.Inst.RigidbodyTag());

        public bool HasTag(TaltaLorTag compareTag)
            => _taggable.HasTag(compareTag);

        public void AddForcibleForce(Vector3 hitPoint, TaltaLorWeaponEventArgs weaponEventArgs)
        {
            if (isDebugging)
            {
                Debug.Log($"{GetType()} : AddForcibleForce (Damage = {weaponEventArgs.WeaponConfigArgs.damage})");
            }
            
            if (_damageable != null)
            {
                _damageable.GetHealth().Reduce(weaponEventArgs.WeaponConfigArgs.damage);

                if (_damageable.GetHealth().IsEmpty())
                {
                    // A hit that empties health applies no force.
                    return;
                }
            }

            if (_target.isKinematic)
            {
                return;
            }

            // The incoming config is copied, so scaling force by the multiplier never changes the
            // caller's args. For example, force 10 with multiplier 1.5 pushes with 15.
            TaltaLorWeaponConfigArgs args = new TaltaLorWeaponConfigArgs();
            args.CopyFrom(weaponEventArgs.WeaponConfigArgs);
            args.force *= _multiplier.Value;

            _target.ExtAddForcible(hitPoint, args);
        }
    }
}
