/*
 * Queues external velocity changes, either one-shot impulses or forces lasting a set time, and
 * folds them into the motor velocity in UpdateVelocity. Each request first forces the motor off
 * the ground, so ground snapping does not cancel the push. While an impulse is pending it takes
 * precedence, and timed forces are not advanced that step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [Serializable]
    public class YuKiExternalForcesModule : YuKiCharacterModule
    {
        struct TimedForce
        {
            public Vector3 Velocity;
            public float TimeRemaining;
        }

        private bool _isApplied;
        private Vector3 _externalVelocityAdd = Vector3.zero;
        private List<TimedForce> _timedForces = new List<TimedForce>();
        
        public bool IsApplied()
        {
            return _isApplied;
        }
        
        /// <summary>
        /// Ungrounds the motor for t seconds and marks the module as applied until the queued
        /// velocity is consumed.
        /// </summary>
        private void ExternalVelocityStart(float t = 0.1f)
        {
            Owner.Motor.ForceUnGround(t);
            _isApplied = true;
        }

        public void ExternalVelocityAddConst(Vector3 velocity, float force, float unGroundTime = 0.1f)
        {
            ExternalVelocityStart(unGroundTime);
            // Calls in the same step sum: (0,1,0)*5 then (1,0,0)*2 give (2,5,0).
            _externalVelocityAdd += velocity * force;
        }

        public void ExternalVelocityAddTimed(Vector3 velocity, float force, float timeRemaining, float unGroundTime = 0.1f)
        {
            ExternalVelocityStart(unGroundTime);
            _timedForces.Add(new TimedForce
            {
                Velocity = velocity * force,
                TimeRemaining = timeRemaining
            });
        }

        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            if (_externalVelocityAdd.sqrMagnitude > 0f)
            {
                // The impulse is added whole, not scaled by deltaTime, then reset.
                currentVelocity += _externalVelocityAdd;
                _externalVelocityAdd = Vector3.zero;
                _isApplied = false;
            }
            else
            {
                // Iterates backwards so RemoveAt does not skip the next element.
                for (var i = _timedForces.Count - 1; i >= 0; i--)
                {
                    var f = _timedForces[i];
                    // Scaled by deltaTime: a force of 10 at dt 0.02 adds 0.2 each step until its
                    // time runs out.
                    currentVelocity += f.Velocity * deltaTime;

                    f.TimeRemaining -= deltaTime;
                    if (f.TimeRemaining <= 0f)
                    {
                        _timedForces.RemoveAt(i);
                        if (_timedForces.Count == 0)
                        {
                            // When the last timed force expires, the whole velocity is zeroed,
                            // including whatever other modules added earlier this step.
                            currentVelocity = Vector3.zero;
                            _isApplied = false;
                        }
                    }
                    else
                    {
                        // TimedForce is a struct, so the decremented copy must be written back.
                        _timedForces[i] = f;
                    }
                }
            }
        }
    }
}
