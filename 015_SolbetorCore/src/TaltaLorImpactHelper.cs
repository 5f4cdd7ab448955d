/*
 * Estimates collision force as a momentum amount divided by the physics step. It tries three
 * sources in order: Unity's reported impulse, the other body's momentum, then this body's relative
 * velocity. It returns 0 when none of them apply.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorImpactHelper
    {
        public static float GetImpactForce(Collision collision, Rigidbody selfRb = null)
        {
            if (collision.impulse != Vector3.zero)
            {
                // Example: an impulse of magnitude 0.2 with a fixedDeltaTime of 0.02 gives 10.
                return collision.impulse.magnitude / Time.fixedDeltaTime;
            }

            if (collision.rigidbody != null)
            {
                Rigidbody otherRb = collision.rigidbody;
                float otherMass = otherRb.mass;
                float otherSpeed = otherRb.linearVelocity.magnitude;

                return otherMass * otherSpeed / Time.fixedDeltaTime;
            }

            if (selfRb != null)
            {
                // The loop returns on its first pass, so only the first contact counts. A
                // collision with no contacts falls through to 0.
                foreach (ContactPoint contact in collision.contacts)
                {
                    // A contact collider without a rigidbody is treated as stationary.
                    Vector3 relativeVelocity = contact.otherCollider.attachedRigidbody != null ?
                        selfRb.linearVelocity - contact.otherCollider.attachedRigidbody.linearVelocity :
                        selfRb.linearVelocity;

                    return selfRb.mass * relativeVelocity.magnitude / Time.fixedDeltaTime;
                }
            }

            return 0;
        }
    }
}
