/*
 * Spins a mover at a constant rate and points each controlled motor's gravity at the nearest face
 * of that rotating cube. Start connects the two teleporters so motors coming through one are
 * handed to ControlGravity and through the other to UnControlGravity, then sets this object as the
 * mover's contract. UpdateMovement keeps the mover's current position, advances the rotation
 * stored in _lastRotation, and reassigns gravity for the gravity-settable motors in Motors.
 */
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiCubeManager : YuKiBaseManager
    {
        public float gravityStrength = 10;
        public Vector3 orbitAxis = Vector3.forward;
        public float orbitSpeed = 10;

        public YuKiMover physicsMover;
        public YuKiTeleporter playgroundTeleportingZone;
        public YuKiTeleporter planetTeleportingZone;

        private Quaternion _lastRotation;

        private void Start()
        {
            // Removing before adding stops this handler from being attached a second time when it
            // is already attached once.
            playgroundTeleportingZone.OnCharacterTeleport -= ControlGravity;
            playgroundTeleportingZone.OnCharacterTeleport += ControlGravity;

            planetTeleportingZone.OnCharacterTeleport -= UnControlGravity;
            planetTeleportingZone.OnCharacterTeleport += UnControlGravity;

            // Seeding from the placed rotation makes the first step continue from that orientation
            // rather than from identity.
            _lastRotation = physicsMover.transform.rotation;
            physicsMover.MoverContract = this;
        }

        public override void UpdateMovement(out UnityEngine.Vector3 goalPosition, out UnityEngine.Quaternion goalRotation, float deltaTime)
        {
            goalPosition = physicsMover.RbSelf.position;

            // Cube rotation
            var rotationOffset = Quaternion.Euler(orbitAxis * (orbitSpeed * deltaTime));
            // Multiplying on the left applies the step in world space on top of the rotation built
            // up so far.
            var newRotation = rotationOffset * _lastRotation;

            goalRotation = newRotation;
            _lastRotation = newRotation;

            foreach (var cc in Motors)
            {
                if (cc is not IYuKiGravityGetterSetter gravitySetter)
                {
                    continue;
                }

                // Working in the cube's local frame lets the face be chosen against its own axes
                // whatever its current rotation.
                Vector3 localPosition = physicsMover.transform.InverseTransformPoint(cc.Motor.transform.position);

                // A motor exactly at the centre gives a zero vector, every absolute value is 0,
                // and the final branch picks back.
                Vector3 positionNormal = localPosition.normalized;

                //get the absolute value of each axis
                float absX = Mathf.Abs(positionNormal.x);
                float absY = Mathf.Abs(positionNormal.y);
                float absZ = Mathf.Abs(positionNormal.z);

                //select the dominant axis and its sign
                Vector3 axisSign;

                // Example: local normal (0.8, 0.5, 0.33) has the largest x, so right is chosen; on
                // a tie such as (0.7, 0.7, 0.1) neither strict test passes and the z branch
                // decides by the sign of z.
                if (absX > absY && absX > absZ)
                {
                    axisSign = positionNormal.x > 0 ? Vector3.right : Vector3.left;
                }
                else if (absY > absX && absY > absZ)
                {
                    axisSign = positionNormal.y > 0 ? Vector3.up : Vector3.down;
                }
                else
                {
                    axisSign = positionNormal.z > 0 ? Vector3.forward : Vector3.back;
                }

                //transform to the world space again
                Vector3 worldAxis = physicsMover.transform.TransformDirection(axisSign);

                // Gravity points back into the cube, opposite the outward face normal, with length
                // gravityStrength.
                var gravityDir = -worldAxis;

                gravitySetter.Gravity = gravityDir * gravityStrength;
            }
        }
    }
}
