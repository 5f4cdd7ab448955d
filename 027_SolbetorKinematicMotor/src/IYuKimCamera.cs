/*
 * Contract the player drives each frame: SetTrackingTarget hands the camera a target that exposes
 * CameraTracking, SetCameraInput feeds look, zoom and aim input during Update, and LateTick
 * advances the camera in LateUpdate.
 */
using Unity.Cinemachine;
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// Contract of all custom cameras
    /// </summary>
    public interface IYuKimCamera
    {
        CinemachineCamera ActiveCamera { get; }
        Transform CameraTransform { get; }
        Vector3 PlanarDirection { get; set; }
        bool RotateWithPhysicsMover { get; }
        YuKimCameraViewMode ViewMode { get; }
        void SetTrackingTarget(IYuKimTrackingTarget trackingTarget);
        void SetCameraInput(YuKimCameraInputs cameraInputs, float deltaTime);
        void LateTick(float deltaTime);
    }
}
