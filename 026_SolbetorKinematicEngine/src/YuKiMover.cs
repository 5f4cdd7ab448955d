using UnityEngine;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// A moving platform: each physics step it moves its kinematic body to the contract's goal pose
    /// and keeps the body's velocities, so motors standing on it are carried along.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class YuKiMover : MonoBehaviour
    {
        private Rigidbody _rbSelf;
        private Quaternion _lastRotation = Quaternion.identity;

        public IYuKiMoverContract MoverContract { get; set; }
        public Rigidbody RbSelf => _rbSelf ? _rbSelf : _rbSelf = GetComponent<Rigidbody>();

        /// <summary>
        /// Rotation of the visible transform since the previous frame (current * Inverse(previous)).
        /// </summary>
        public Quaternion RotationDeltaFromInterpolation { get; private set; } = Quaternion.identity;

        private void Awake()
        {
            RbSelf.isKinematic = true;
            _lastRotation = transform.rotation;
        }

        private void FixedUpdate()
        {
            if (MoverContract == null)
            {
                return;
            }

            var deltaTime = Time.fixedDeltaTime;
            MoverContract.UpdateMovement(out var goalPosition, out var goalRotation, deltaTime);

            var delta = goalRotation * Quaternion.Inverse(RbSelf.rotation);
            if (delta.w < 0f)
            {
                delta = new Quaternion(-delta.x, -delta.y, -delta.z, -delta.w);
            }

            var axis = new Vector3(delta.x, delta.y, delta.z);
            var sinHalf = axis.magnitude;
            RbSelf.linearVelocity = (goalPosition - RbSelf.position) / deltaTime;
            RbSelf.angularVelocity = sinHalf > 1e-6f
                ? axis / sinHalf * (2f * Mathf.Atan2(sinHalf, delta.w) / deltaTime)
                : Vector3.zero;
            RbSelf.MovePosition(goalPosition);
            RbSelf.MoveRotation(goalRotation);
        }

        private void Update()
        {
            RotationDeltaFromInterpolation = transform.rotation * Quaternion.Inverse(_lastRotation);
            _lastRotation = transform.rotation;
        }
    }
}
