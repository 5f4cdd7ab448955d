/*
 * Read-only description of a force for a ragdoll: physics type, hit point, magnitude and Unity
 * ForceMode.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    public interface ITaltaLorRagdollForceCommand
    {
        public TaltaLorPhysicsType PhysicsType { get; }
        public Vector3 HitPoint { get; }
        public float Force { get; }
        public ForceMode ForceMode { get; }
    }
}
