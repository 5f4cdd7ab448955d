using UnityEngine;

namespace Solbetor.Common
{
    /// <summary>
    /// A simple class that holds information
    /// about a particular body part
    /// </summary>
    public class TaltaLorRagdollBodyPart
    {
        /// <summary>
        /// Stored pose is world space, captured when the ragdoll ends.
        /// </summary>
        public readonly Transform Transform;
        public readonly Rigidbody RigidBody;
        public readonly Collider Collider;
        
        public Vector3 StoredPosition;
        public Quaternion StoredRotation;

        public TaltaLorRagdollBodyPart(Transform t)
        {
            Transform = t;
            RigidBody = t.GetComponent<Rigidbody>();
            Collider = t.GetComponent<Collider>();
        }
    }
}
