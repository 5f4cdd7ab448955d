/*
 * A settings asset that stores a camera's lens field of view, zoom settings, rotation settings and
 * third-person follow settings, and copies them in both directions. The ApplyTo methods push the
 * stored values out to a live Cinemachine camera or a settings object. The ApplyFrom methods pull
 * values from the live camera or a settings object back into the asset's serialized fields. Every
 * ApplyFrom method except the lens one then logs nameSo, so a change made this way shows in the
 * console. PrintVariables writes the stored values to the console in one log entry.
 */
using System.Text;
using UnityEngine;
using Solbetor.Core;
using Unity.Cinemachine;

namespace Solbetor.ExtCamera
{
    [CreateAssetMenu(fileName = "YuCaCameraConfig", menuName = "Solbetor/Camera/New YuCaCameraConfig")]
    public sealed class YuCaCameraConfig : TaltaLorScriptableObject
    {
        /// <summary>
        /// Only fieldOfView is read from or written to this group, by the two lens methods below.
        /// </summary>
        [SerializeField] private YuCaLensSettings _lensSettings;
        [SerializeField] private YuCaZoomSettings _zoomSettings;
        [SerializeField] private YuCaRotationSettings _rotationSettings;
        [SerializeField] private YuCaThirdPersonFollowSettings _thirdPersonFollowSettings;

        /// <summary>
        /// Lens is read into a local, changed, and then assigned back. Changing a member on the
        /// property result directly would change only a copy of the struct. The other lens values
        /// keep whatever the camera already had.
        /// </summary>
        public void ApplyLensToCinemachineCamera(CinemachineCamera cinemachineCamera)
        {
            var lensSettings = cinemachineCamera.Lens;
            lensSettings.FieldOfView = _lensSettings.fieldOfView;
            cinemachineCamera.Lens = lensSettings;
        }

        /// <summary>
        /// Copies only the camera's current field of view into the asset, with no log, unlike the
        /// other ApplyFrom methods.
        /// </summary>
        public void ApplyLensFromCinemachineCamera(CinemachineCamera cinemachineCamera)
        {
            _lensSettings.fieldOfView = cinemachineCamera.Lens.FieldOfView;
        }

        /// <summary>
        /// The direction of the copy depends on Apply: the given object's Apply receives the
        /// asset's stored zoom settings.
        /// </summary>
        public void ApplyToZoom(YuCaZoomSettings zoomSettings)
        {
            zoomSettings.Apply(_zoomSettings);
        }

        public void ApplyToRotation(YuCaRotationSettings rotationSettings)
        {
            rotationSettings.Apply(_rotationSettings);
        }

        /// <summary>
        /// Each obstacle-avoidance member is assigned one by one onto the component's
        /// AvoidObstacles settings. Damping, shoulder offset, arm length and side are assigned as
        /// whole values.
        /// </summary>
        public void ApplyToThirdPersonFollow(CinemachineThirdPersonFollow camera)
        {
            camera.Damping = _thirdPersonFollowSettings.damping;
            camera.ShoulderOffset = _thirdPersonFollowSettings.shoulderOffset;
            camera.VerticalArmLength = _thirdPersonFollowSettings.verticalArmLength;
            camera.CameraSide = _thirdPersonFollowSettings.cameraSide;
            camera.AvoidObstacles.Enabled = _thirdPersonFollowSettings.avoidObstacles.enabled;
            camera.AvoidObstacles.CollisionFilter = _thirdPersonFollowSettings.avoidObstacles.collisionFilter;
            camera.AvoidObstacles.IgnoreTag = _thirdPersonFollowSettings.avoidObstacles.ignoreTag;
            camera.AvoidObstacles.CameraRadius = _thirdPersonFollowSettings.avoidObstacles.cameraRadius;
            camera.AvoidObstacles.DampingFromCollision = _thirdPersonFollowSettings.avoidObstacles.dampingFromCollision;
            camera.AvoidObstacles.DampingIntoCollision = _thirdPersonFollowSettings.avoidObstacles.dampingIntoCollision;
        }

        /// <summary>
        /// Mirrors ApplyToThirdPersonFollow member for member, so a value tuned on the live
        /// component can be captured back into the asset.
        /// </summary>
        public void ApplyFromThirdPersonFollow(CinemachineThirdPersonFollow camera)
        {
            _thirdPersonFollowSettings.damping = camera.Damping;
            _thirdPersonFollowSettings.shoulderOffset = camera.ShoulderOffset;
            _thirdPersonFollowSettings.verticalArmLength = camera.VerticalArmLength;
            _thirdPersonFollowSettings.cameraSide = camera.CameraSide;
            _thirdPersonFollowSettings.avoidObstacles.enabled = camera.AvoidObstacles.Enabled;
            _thirdPersonFollowSettings.avoidObstacles.collisionFilter = camera.AvoidObstacles.CollisionFilter;
            _thirdPersonFollowSettings.avoidObstacles.ignoreTag = camera.AvoidObstacles.IgnoreTag;
            _thirdPersonFollowSettings.avoidObstacles.cameraRadius = camera.AvoidObstacles.CameraRadius;
            _thirdPersonFollowSettings.avoidObstacles.dampingFromCollision = camera.AvoidObstacles.DampingFromCollision;
            _thirdPersonFollowSettings.avoidObstacles.dampingIntoCollision = camera.AvoidObstacles.DampingIntoCollision;
            Debug.Log(nameSo + " was changed for CinemachineThirdPersonFollow");
        }

        /// <summary>
        /// Here the stored settings call Apply with the caller's object, which is the reverse of
        /// ApplyToZoom.
        /// </summary>
        public void ApplyFromZoom(YuCaZoomSettings zoomSettings)
        {
            _zoomSettings.Apply(zoomSettings);
            Debug.Log(nameSo + " was changed for YuCaZoomSettings");
        }

        /// <summary>
        /// Here the stored settings call Apply with the caller's object, which is the reverse of
        /// ApplyToRotation.
        /// </summary>
        public void ApplyFromRotation(YuCaRotationSettings rotationSettings)
        {
            _rotationSettings.Apply(rotationSettings);
            Debug.Log(nameSo + " was changed for YuCaRotationSettings");
        }

        /// <summary>
        /// Groups the zoom, rotation and follow values with blank lines between them, and sends
        /// them as a single Debug.Log call. The lens field of view is not printed.
        /// </summary>
        public void PrintVariables()
        {
            var sb = new StringBuilder();
            sb.AppendLine("NameSo = " + nameSo);
            sb.AppendLine();
            sb.AppendLine($"zoomSettings.invertZoom = {_zoomSettings.invertZoom}");
            sb.AppendLine($"zoomSettings.defaultDistance = {_zoomSettings.defaultDistance}");
            sb.AppendLine($"zoomSettings.minDistance = {_zoomSettings.minDistance}");
            sb.AppendLine($"zoomSettings.maxDistance = {_zoomSettings.maxDistance}");
            sb.AppendLine($"zoomSettings.distanceMovementSpeed = {_zoomSettings.distanceMovementSpeed}");
            sb.AppendLine($"zoomSettings.distanceMovementSharpness = {_zoomSettings.distanceMovementSharpness}");
            sb.AppendLine();
            sb.AppendLine($"rotationSettings.invertYaw = {_rotationSettings.invertYaw}");
            sb.AppendLine($"rotationSettings.invertPitch = {_rotationSettings.invertPitch}");
            sb.AppendLine($"rotationSettings.defaultPitchAngle = {_rotationSettings.defaultPitchAngle}");
            sb.AppendLine($"rotationSettings.minPitchAngle = {_rotationSettings.minPitchAngle}");
            sb.AppendLine($"rotationSettings.maxPitchAngle = {_rotationSettings.maxPitchAngle}");
            sb.AppendLine();
            sb.AppendLine($"thirdPersonFollowSettings.damping = {_thirdPersonFollowSettings.damping}");
            sb.AppendLine($"thirdPersonFollowSettings.shoulderOffset = {_thirdPersonFollowSettings.shoulderOffset}");
            sb.AppendLine($"thirdPersonFollowSettings.verticalArmLength = {_thirdPersonFollowSettings.verticalArmLength}");
            sb.AppendLine($"thirdPersonFollowSettings.cameraSide = {_thirdPersonFollowSettings.cameraSide}");
            sb.AppendLine($"thirdPersonFollowSettings.avoidObstacles.enabled = {_thirdPersonFollowSettings.avoidObstacles.enabled}");
            sb.AppendLine($"thirdPersonFollowSettings.avoidObstacles.collisionFilter = {_thirdPersonFollowSettings.avoidObstacles.collisionFilter}");
            sb.AppendLine("thirdPersonFollowSettings.avoidObstacles.ignoreTag = " + _thirdPersonFollowSettings.avoidObstacles.ignoreTag);
            sb.AppendLine($"thirdPersonFollowSettings.avoidObstacles.dampingFromCollision = {_thirdPersonFollowSettings.avoidObstacles.dampingFromCollision}");
            sb.AppendLine($"thirdPersonFollowSettings.avoidObstacles.dampingIntoCollision = {_thirdPersonFollowSettings.avoidObstacles.dampingIntoCollision}");
            sb.AppendLine();
            Debug.Log(sb.ToString());
        }
    }
}
