/*
 * Contract for a ragdoll driver: start, finish and disable the ragdoll, read its state and last
 * velocity, and get or set the root pose.
 */
using UnityEngine;

namespace Solbetor.Common
{
    public interface ITaltaLorRagdollController
    {
        public void RagdollDisable();
        public bool IsRagdolled { get; }
        public void RagdollStart();
        public Vector3 LastVelocity { get; }
        public Vector3 RootPosition { get; set; }
        public Quaternion RootRotation { get; set; }
        public void RagdollFinished();
    }
}
