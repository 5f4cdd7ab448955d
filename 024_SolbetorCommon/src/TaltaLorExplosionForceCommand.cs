/*
 * Immutable description of an explosion force for a ragdoll: physics type, hit point, strength,
 * radius, upward modifier and Unity force mode. It can also carry a fixed set of hit colliders.
 * These values mirror the parameters of Unity's Rigidbody.AddExplosionForce.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;


namespace Solbetor.Common;

public sealed class TaltaLorExplosionForceCommand : ITaltaLorRagdollForceCommand
{
    public TaltaLorPhysicsType PhysicsType { get; }
    public Vector3 HitPoint { get; }
    public IReadOnlyCollection<Collider> HitColliders { get; }
    public float Force { get; }
    public float Radius { get; }
    public float UpwardsModifier { get; }
    public ForceMode ForceMode { get; }

    /// <summary>
    /// Sets no colliders, so HitColliders is null for commands built this way.
    /// </summary>
    public TaltaLorExplosionForceCommand(TaltaLorPhysicsType physicsType, Vector3 hitPoint, float force, float radius,
        float upwardsModifier,
        ForceMode forceMode)
    {
        PhysicsType = physicsType;
        HitPoint = hitPoint;
        Force = force;
        Radius = radius;
        UpwardsModifier = upwardsModifier;
        ForceMode = forceMode;
    }

    /// <summary>
    /// Keeps the given collection by reference, so later changes to it show through HitColliders.
    /// </summary>
    public TaltaLorExplosionForceCommand(TaltaLorPhysicsType physicsType, Vector3 hitPoint,
        IReadOnlyCollection<Collider> hitColliders,
        float force, float radius, float upwardsModifier, ForceMode forceMode)
    {
        PhysicsType = physicsType;
        HitPoint = hitPoint;
        HitColliders = hitColliders;
        Force = force;
        Radius = radius;
        UpwardsModifier = upwardsModifier;
        ForceMode = forceMode;
    }
}
