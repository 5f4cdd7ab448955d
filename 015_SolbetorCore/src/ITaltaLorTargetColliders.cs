/*
 * Describes a target built from several collider parts: the list of parts, their bounds, centre,
 * main collider and count. A part can be picked by collider, by nearest position, at random or by
 * highest weight, and TryGetPart reports a missing match through its bool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public interface ITaltaLorTargetColliders
    {
        IReadOnlyList<TaltaLorTargetColliderPart> Parts { get; }
        Bounds Bounds { get; }
        Vector3 Center { get; }
        Collider MainCollider { get; }
        int PartCount { get; }

        TaltaLorTargetColliderPart GetPart(Collider collider);
        bool TryGetPart(Collider collider, out TaltaLorTargetColliderPart colliderPart);
        TaltaLorTargetColliderPart GetClosestPart(Vector3 position);
        TaltaLorTargetColliderPart GetRandomPart();
        TaltaLorTargetColliderPart GetHighestWeightPart();
    }
}
