/*
 * Finds the rigidbody in a hierarchy nearest a point, and teleports a rigidbody with its motion
 * cleared.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorRigidbodyExtensions
    {
        public static Rigidbody ExtFindClosestRigidbody(this GameObject gameObject, Vector3 hitPoint)
        {
            // Measures to each body's world centre of mass, with inactive bodies included.
            return gameObject.ExtFindClosestInChildren<Rigidbody>(hitPoint, rb => rb.worldCenterOfMass);
        }

        // ---------------------------
        // Reset
        // ---------------------------
        public static void ExtReset(this Rigidbody rb, Vector3 position, Quaternion rotation, bool resetInterpolate = false, bool syncTransform = false)
        {
            // Velocities are zeroed first so the body does not carry motion into the new pose.
            rb.linearVelocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            
            if (rb.interpolation == RigidbodyInterpolation.Interpolate)
            {
                rb.interpolation = RigidbodyInterpolation.None;
                rb.interpolation = RigidbodyInterpolation.Interpolate;
            }
            
            // The body is put to sleep while it is moved and woken afterwards, so it rejoins the
            // simulation at the new pose.
            rb.Sleep();
            rb.position = position;
            rb.rotation = rotation;
            rb.WakeUp();
            
            // Physics.SyncTransforms pushes pending Transform changes to the physics scene before
            // further queries this frame.
            if (syncTransform)
                Physics.SyncTransforms();
        }
    }
}
