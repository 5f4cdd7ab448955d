/*
 * Estimates this rigidbody's velocity from how far it moved each physics step, and on a collision
 * pushes the hit character or motor away from it. The velocity measured in FixedUpdate sets the
 * push strength in OnCollisionEnter: mass times speed times forceMultiplier when dynamicForce is
 * on, otherwise forceMultiplier alone.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Character;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [RequireComponent(typeof(Rigidbody))]
    public class YuKiExternalForce : TaltaLorMonoBehaviour
    {
        public bool dynamicForce = true;
        public float forceMultiplier = 1f;
        private Vector3 _previousPosition;
        private Vector3 _currentVelocity;
        private Rigidbody _externalForceRb;

        private void Awake()
        {
            _externalForceRb = GetComponent<Rigidbody>();
            _previousPosition = _externalForceRb.position;
        }

        private void FixedUpdate()
        {
            Vector3 currentPos = _externalForceRb.position;
            // Finite difference over the fixed step: moving 0.1 units in a 0.02 s step gives a
            // speed of 5.
            _currentVelocity = (currentPos - _previousPosition) / Time.fixedDeltaTime;

            _previousPosition = currentPos;
        }

        private void OnCollisionEnter(Collision collision)
        {
            // The direction runs between the two transforms' origins, not the contact point, and
            // points away from this body.
            var direction = (collision.transform.position - _externalForceRb.transform.position).normalized;

            // Example: mass 2, speed 5 and multiplier 1 give 10; with dynamicForce off the result
            // is 1.
            var force = dynamicForce ? _externalForceRb.mass * _currentVelocity.magnitude * forceMultiplier : forceMultiplier;

            // A YuKiCharacter takes priority; only objects without one are tried as a YuKiMotor.
            if (collision.gameObject.TryGetComponent<YuKiCharacter>(out var cc))
            {
                cc.ExternalForcesModule.ExternalVelocityAddConst(direction, force, 0.1f);
            }
            else if (collision.gameObject.TryGetComponent<YuKiMotor>(out var motor))
            {
                motor.NotifyExternalHit(direction, force);
            }
        }
    }
}
