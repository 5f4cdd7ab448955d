// Stand-in for the Cinemachine brain's work (not a Unity API): after each LateUpdate, places every enabled
// CinemachineCamera on its tracking target (behind it at the follow distance when it has a CinemachineThirdPersonFollow)
// and gives the live camera's pose and field of view to Camera.main.
using UnityEngine;

namespace Unity.Cinemachine
{
    /// <summary>
    /// Places each enabled CinemachineCamera on its target, then gives Camera.main the pose of the
    /// highest-priority camera that no manager holds. There is no damping and no obstacle
    /// avoidance, unlike Cinemachine's third-person follow, which applies both. On a priority tie
    /// the first camera the unsorted search returns wins, where Cinemachine picks the one activated
    /// most recently.
    /// </summary>
    internal static class CinemachinePlacement
    {
        internal static void Run()
        {
            var cameras = Object.FindObjectsByType<CinemachineVirtualCameraBase>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);
            CinemachineVirtualCameraBase live = null;
            foreach (var camera in cameras)
            {
                if (!camera.isActiveAndEnabled) continue;
                if (camera is CinemachineCamera placed) Place(placed);
                var parent = camera.transform.parent;
                if (parent != null && parent.GetComponent<CinemachineCameraManagerBase>() != null) continue;
                if (live == null || camera.Priority > live.Priority) live = camera;
            }

            var main = Camera.main;
            if (main == null || live == null || !TryPose(live, out var position, out var rotation, out var fieldOfView)) return;
            main.transform.SetPositionAndRotation(position, rotation);
            main.fieldOfView = fieldOfView;
        }

        private static void Place(CinemachineCamera camera)
        {
            var target = camera.Target.TrackingTarget;
            if (target == null) return;
            var rotation = target.rotation;
            var position = target.position;
            if (camera.TryGetComponent(out CinemachineThirdPersonFollow follow))
            {
                var offset = follow.ShoulderOffset;
                offset.x *= Mathf.Lerp(-1f, 1f, follow.CameraSide);
                offset += Vector3.up * follow.VerticalArmLength + Vector3.back * follow.CameraDistance;
                position += rotation * offset;
            }

            camera.transform.SetPositionAndRotation(position, rotation);
        }

        private static bool TryPose(CinemachineVirtualCameraBase camera, out Vector3 position, out Quaternion rotation, out float fieldOfView)
        {
            position = default;
            rotation = Quaternion.identity;
            fieldOfView = 0f;
            if (camera == null) return false;
            position = camera.transform.position;
            rotation = camera.transform.rotation;
            fieldOfView = camera is CinemachineCamera lens ? lens.Lens.FieldOfView : 60f;
            if (camera is not CinemachineCameraManagerBase manager) return true;
            if (manager.LiveChild == null || !TryPose(manager.LiveChild, out position, out rotation, out fieldOfView)) return false;
            var weight = manager.BlendWeight;
            if (weight >= 1f || !TryPose(manager.BlendFrom, out var fromPosition, out var fromRotation, out var fromFieldOfView)) return true;
            position = Vector3.Lerp(fromPosition, position, weight);
            rotation = Quaternion.Slerp(fromRotation, rotation, weight);
            fieldOfView = Mathf.Lerp(fromFieldOfView, fieldOfView, weight);
            return true;
        }
    }
}
