/*
 * Buffers velocity added from outside between motor updates and applies it once. AddVelocity sums
 * into a private accumulator, and ExternalUpdateVelocity adds the total to the current velocity
 * and clears it.
 */
using System;
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    [Serializable]
    public sealed class YuKimExternalComponent : YuKimBaseComponent
    {
        private Vector3 _internalVelocityAdd = Vector3.zero;

        public void AddVelocity(Vector3 velocity)
        {
            _internalVelocityAdd += velocity;
        }
        public void AddVelocity(Vector3 dir, float force)
        {
            // The direction is normalized, so only force sets the magnitude: dir (0,2,0) with
            // force 5 adds (0,5,0), and a zero dir adds nothing.
            AddVelocity(dir.normalized * force);
        }

        public void ExternalUpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            if (_internalVelocityAdd.sqrMagnitude > 0)
            {
                currentVelocity += _internalVelocityAdd;
                // Clearing here makes each added velocity affect exactly one update.
                _internalVelocityAdd = Vector3.zero;
            }
        }
    }
}
