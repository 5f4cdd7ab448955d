using System;
using UnityEngine;

namespace Solbetor.Core
{
    public interface ITaltaLorTriggerDispatcher
    {
        /// <summary>
        /// Each event carries the other collider, as Unity's trigger callbacks do.
        /// </summary>
        event Action<Collider> OnEnter;
        event Action<Collider> OnStay;
        event Action<Collider> OnExit;
        
        Collider Collider { get; }
        /// <summary>
        /// The typed getters give shape-specific settings without casting Collider.
        /// </summary>
        SphereCollider SphereCollider { get; }
        CapsuleCollider CapsuleCollider { get; }
        BoxCollider BoxCollider { get; }
    }

    public interface ITaltaLorTriggerDispatcherProxy
    {
        Transform Transform { get; }
        ITaltaLorTriggerDispatcher TriggerDispatcher { get; }
    }
}
