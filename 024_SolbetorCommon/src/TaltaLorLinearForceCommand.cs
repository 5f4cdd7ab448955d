/*
 * Immutable description of a straight-line force for a ragdoll: physics type, hit point, magnitude
 * and Unity force mode. It can also carry the colliders to push.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;


namespace Solbetor.Common;

public class TaltaLorLinearForceCommand : ITaltaLorRagdollForceCommand
{
    public TaltaLorPhysicsType PhysicsType { get; }
    public Vector3 HitPoint { get; }
    public IReadOnlyCollection<Collider> Colliders { get; }
    public float Force { get; }
    public ForceMode ForceMode { get; }

    /// <summary>
    /// Keeps the given collection by reference rather than copying it.
    /// </summary>
    public TaltaLorLinearForceCommand(TaltaLorPhysicsType physicsType, Vector3 hitPoint, IReadOnlyCollection<Collider> colliders,
        float force,
        ForceMode forceMode)
    {
        PhysicsType = physicsType;
        HitPoint = hitPoint;
        Colliders = colliders;
        Force = force;
        ForceMode = forceMode;
    }

    /// <summary>
    /// Sets no colliders, so Colliders is null for commands built this way.
    /// </summary>
    public TaltaLorLinearForceCommand(TaltaLorPhysicsType physicsType, Vector3 hitPoint, float force,
        ForceMode forceMode)
    {
        PhysicsType = physicsType;
        HitPoint = hitPoint;
        Force = force;
        ForceMode = forceMode;
    }
}
