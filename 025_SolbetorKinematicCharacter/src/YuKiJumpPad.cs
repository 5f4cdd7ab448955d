/*
 * Launches a motor the moment it enters by ungrounding it and adding jumpVelocity along direction
 * to its base velocity.
 */
using UnityEngine;
using Solbetor.Kinematic.Character;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiJumpPad : YuKiMotorDetector
    {
        public bool useLocalSpace = true;
        public Vector3 direction = Vector3.up;
        public float jumpVelocity = 20;

        protected override void OnMotorEnter(YuKiMotor motor)
        {
            Jump(motor);
        }

        /// <summary>
        /// Staying on the pad adds no further impulse; only entry launches.
        /// </summary>
        protected override void OnMotorStay(YuKiMotor motor)
        {
        }

        private void Jump(YuKiMotor motor)
        {
            motor.ForceUnGround(0.1f);

            // In local space the vector turns with the pad, so a tilted pad launches along its own
            // axis; otherwise direction is used as a world vector.
            var jumpDirection = useLocalSpace ? transform.TransformDirection(direction) : direction;

            motor.BaseVelocity += jumpDirection * jumpVelocity;
        }
    }
}
