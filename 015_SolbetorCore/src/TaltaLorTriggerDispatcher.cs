/*
 * Turns the Unity trigger callbacks of one object into C# events, so other code can subscribe to
 * enter, stay and exit without writing its own MonoBehaviour. The proxy interface lets a component
 * expose its transform together with a dispatcher. The collider comes from the serialized field,
 * or from a lookup on first access.
 */
using System;
using UnityEngine;

namespace Solbetor.Core
{
    public interface ITaltaLorTriggerDispatcher
    {
        event Action<Collider> OnEnter;
        event Action<Collider> OnStay;
        event Action<Collider> OnExit;
        
        Collider Collider { get; }
        SphereCollider SphereCollider { get; }
        CapsuleCollider CapsuleCollider { get; }
        BoxCollider BoxCollider { get; }
    }

    public interface ITaltaLorTriggerDispatcherProxy
    {
        Transform Transform { get; }
        ITaltaLorTriggerDispatcher TriggerDispatcher { get; }
    }

    /// <summary>
    /// Raises the trigger messages of the collider on this object as events.
    /// </summary>
    public sealed class TaltaLorTriggerDispatcher : TaltaLorMonoBehaviour, ITaltaLorTriggerDispatcher
    {
        [SerializeField] private Collider _collider;

        public event Action<Collider> OnEnter;
        public event Action<Collider> OnStay;
        public event Action<Collider> OnExit;

        /// <summary>
        /// The assigned collider, else the first one on this object.
        /// </summary>
        public Collider Collider
        {
            get
            {
                // The lookup runs again while the field is unassigned or its collider destroyed;
                // if the object has no collider, the property returns null.
                if (!_collider)
                {
                    _collider = GetComponent<Collider>();
                }

                return _collider;
            }
        }

        /// <summary>
        /// Each shaped property is null when the collider is another type, because as returns null
        /// instead of throwing.
        /// </summary>
        public SphereCollider SphereCollider => Collider as SphereCollider;
        public CapsuleCollider CapsuleCollider => Collider as CapsuleCollider;
        public BoxCollider BoxCollider => Collider as BoxCollider;

        private void OnTriggerEnter(Collider other)
        {
            // Unity sends these messages only when one of the two colliders is a trigger and at
            // least one side has a Rigidbody.
            OnEnter?.Invoke(other);
        }

        private void OnTriggerStay(Collider other)
        {
            OnStay?.Invoke(other);
        }

        private void OnTriggerExit(Collider other)
        {
            OnExit?.Invoke(other);
        }
    }
}
