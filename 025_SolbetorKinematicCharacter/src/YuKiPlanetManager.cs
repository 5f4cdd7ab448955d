/*
 * Spins a mover at a constant rate and pulls each controlled motor toward the mover's centre.
 * Teleporter events add motors to Motors through ControlGravity and remove them through
 * UnControlGravity. UpdateMovement keeps the mover's position, advances its stored rotation and
 * recomputes each gravity-settable motor's gravity.
 */
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiPlanetManager : YuKiBaseManager
    {
        public float gravityStrength = 10;
        public Vector3 orbitAxis = Vector3.forward;
        public float orbitSpeed = 10;

        public YuKiMover physicsMover;
        public YuKiTeleporter playgroundTeleportingZone;
        public YuKiTeleporter planetTeleportingZone;

        /// <summary>
        /// Builds on the previous goal rotation each step instead of reading the mover's pose back.
        /// </summary>
        private Quaternion _lastRotation;

        private void Start()
        {
            playgroundTeleportingZone.OnCharacterTeleport -= ControlGravity;
            playgroundTeleportingZone.OnCharacterTeleport += ControlGravity;

            planetTeleportingZone.OnCharacterTeleport -= UnControlGravity;
            planetTeleportingZone.OnCharacterTeleport += UnControlGravity;

            _lastRotation = physicsMover.transform.rotation;
            physicsMover.MoverContract = this;
        }

        public override void UpdateMovement(out UnityEngine.Vector3 goalPosition, out UnityEngine.Quaternion goalRotation, float deltaTime)
        {
            goalPosition = physicsMover.RbSelf.position;

            // Planet rotation
            var rotationOffset = Quaternion.Euler(orbitAxis * (orbitSpeed * deltaTime));
            var newRotation = rotationOffset * _lastRotation;

            goalRotation = newRotation;
            _lastRotation = newRotation;

            foreach (var cc in Motors)
            {
                if (cc is not IYuKiGravityGetterSetter gravitySetter)
                {
                    continue;
                }

                // The vector from the motor to the mover's centre, scaled to gravityStrength: a
                // motor at (0,10,0) with the planet at the origin and strength 10 gets (0,-10,0);
                // a motor exactly at the centre gets zero.
                gravitySetter.Gravity =
                    (physicsMover.transform.position - cc.Motor.transform.position).normalized *
                    gravityStrength;
            }
        }
    }
}
