/*
 * Keeps the view as a horizontal PlanarDirection plus a pitch angle and a distance. SetCameraInput
 * changes these from input, and LateTick rebuilds the camera pose from them around the target, so
 * LateTick does nothing until a target is set. PlanarDirection can also be written from outside,
 * which lets another object turn the view.
 */
using Unity.Cinemachine;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// Orbit camera of the motor character: a CinemachineCamera circling the tracking target,
    /// turned by look input and moved in or out by zoom. Top-down keeps its pitch.
    /// </summary>
    public sealed class YuKimCamera : TaltaLorMonoBehaviour, IYuKimCamera
    {
        [SerializeField] private CinemachineCamera _cinemachineCamera;
        [SerializeField] private YuKimCameraViewMode _viewMode;
        [SerializeField] private bool _rotateWithPhysicsMover = true;
        /// <summary>
        /// Degrees per unit of look input, used for both yaw and pitch.
        /// </summary>
        [SerializeField] private float _rotationSpeed = 1f;
        [SerializeField] private float _pitch = 20f;
        [SerializeField] private float _minPitch = -60f;
        [SerializeField] private float _maxPitch = 80f;
        [SerializeField] private float _distance = 5f;
        [SerializeField] private float _minDistance = 1f;
        [SerializeField] private float _maxDistance = 10f;

        private Transform _trackingTarget;

        public CinemachineCamera ActiveCamera => _cinemachineCamera;
        public Transform CameraTransform => _cinemachineCamera.transform;
        public Vector3 PlanarDirection { get; set; } = Vector3.forward;
        public bool RotateWithPhysicsMover => _rotateWithPhysicsMover;
        public YuKimCameraViewMode ViewMode => _viewMode;

        /// <summary>
        /// Starts behind the target, looking along its forward.
        /// </summary>
        public void SetTrackingTarget(IYuKimTrackingTarget trackingTarget)
        {
            _trackingTarget = trackingTarget.CameraTracking;
            var forward = Vector3.ProjectOnPlane(_trackingTarget.forward, Vector3.up);
            // A target facing straight up or down has no horizontal forward, so world forward is
            // used.
            PlanarDirection = forward.sqrMagnitude > 1e-6f ? forward.normalized : Vector3.forward;
        }

        public void SetCameraInput(YuKimCameraInputs cameraInputs, float deltaTime)
        {
            PlanarDirection = Quaternion.AngleAxis(cameraInputs.Look.x * _rotationSpeed, Vector3.up) * PlanarDirection;
            if (_viewMode != YuKimCameraViewMode.TopDown)
            {
                // Positive Look.y lowers _pitch, and because pitch is applied as an X rotation, a
                // smaller pitch looks higher.
                _pitch = Mathf.Clamp(_pitch - cameraInputs.Look.y * _rotationSpeed, _minPitch, _maxPitch);
            }

            // Positive Zoom moves the camera in: from 5, a zoom of 2 gives 3, and a zoom of 10
            // clamps to 1.
            _distance = Mathf.Clamp(_distance - cameraInputs.Zoom, _minDistance, _maxDistance);
        }

        public void LateTick(float deltaTime)
        {
            if (!_trackingTarget)
            {
                return;
            }

            // With pitch 20 and distance 5 the camera sits about 1.71 above and 4.70 behind the
            // target, looking down at it.
            var rotation = Quaternion.LookRotation(PlanarDirection, Vector3.up) * Quaternion.Euler(_pitch, 0f, 0f);
            CameraTransform.SetPositionAndRotation(_trackingTarget.position - rotation * Vector3.forward * _distance, rotation);
        }
    }
}
