/*
 * A pickup zone whose collectable state is stored in its collider's trigger flag. Enabling stops
 * the rigidbody, makes it kinematic and turns the collider into a trigger; disabling restores a
 * solid collider and resumes physics. Interact raises the base interacted event only while
 * collection is enabled, then deactivates the object. Reset and OnValidate fill the rigidbody
 * reference from the same GameObject when it is unset.
 */
using UnityEngine;
using AtomicEntities.GameEntity.Core;
using Atomic.Elements;

namespace AtomicEntities.GameEntity.Elements
{
    [RequireComponent(typeof(Rigidbody))]
    public sealed class CollectRigidbodyZone : BaseInteractableZone, ICollectZone
    {
        [SerializeField] Rigidbody _rigidbody;
        public GameObject GameObject => this.gameObject;
        public Rigidbody Rigidbody => _rigidbody;

        protected override void Reset()
        {
            base.Reset();
            
            if (!_rigidbody)
                _rigidbody = GetComponent<Rigidbody>();
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            
            if (!_rigidbody)
                _rigidbody = GetComponent<Rigidbody>();
        }

        public bool CollectEnabled
        {
            get => Collider.isTrigger;
            set => UpdateColliderEnabled(value);
        }

        private void UpdateColliderEnabled(bool value)
        {
            // This early return keeps a repeated enable from zeroing the velocity again.
            if (Collider.isTrigger == value)
                return;

            if (value)
            {
                // Enabling: inactive -> active-pickup mode
                _rigidbody.linearVelocity = Vector3.zero;
                _rigidbody.angularVelocity = Vector3.zero;

                _rigidbody.isKinematic = true;
                Collider.isTrigger = true;
            }
            else
            {
                // Disabling: active-pickup -> inactive mode
                Collider.isTrigger = false;
                _rigidbody.isKinematic = false;
            }
        }

        public override void Interact(IGameEntity interactor)
        {
            if (!CollectEnabled)
                return;

            // The event runs before deactivation, so listeners still see the object active.
            InvokeInteracted(interactor);
            
            gameObject.SetActive(false);
        }
    }
}
