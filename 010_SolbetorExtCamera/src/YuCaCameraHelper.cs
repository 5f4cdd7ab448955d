/*
 * Static helpers that find or create a named child Cinemachine camera under a transform. They also
 * make sure that camera has body and aim components, and build a YuCaCameraRuntime that links a
 * view, its camera and a YuCaCameraRuntimeView component.
 */
using Unity.Cinemachine;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public static class YuCaCameraHelper
    {
        public static CinemachineCamera GetOrCreateCamera(Transform transform, string cameraName)
        {
            // Transform.Find looks up the name among direct children, not deeper descendants. If
            // an existing child has no CinemachineCamera, GetComponent returns null.
            var existTransform = transform.Find(cameraName);
            if (existTransform)
            {
                return existTransform.GetComponent<CinemachineCamera>();
            }

            return transform.CreateGo<CinemachineCamera>(cameraName);
        }

        public static CinemachineThirdPersonFollow GetOrAddThirdPersonFollow(CinemachineCamera camera)
        {
            return camera.ExtGetOrAddComponent<CinemachineThirdPersonFollow>();
        }

        public static CinemachineRotationComposer GetOrAddRotationComposer(CinemachineCamera camera)
        {
            return camera.ExtGetOrAddComponent<CinemachineRotationComposer>();
        }

        public static CinemachineThirdPersonAim GetOrAddThirdPersonAim(CinemachineCamera camera)
        {
            return camera.ExtGetOrAddComponent<CinemachineThirdPersonAim>();
        }

        public static YuCaCameraRuntime CreateCameraViewRuntime(YuCaCameraView cameraView, Transform transform, string cameraName)
        {
            var live = GetOrCreateCamera(transform, cameraName);
            var runtime = new YuCaCameraRuntime
            {
                CameraView = cameraView,
                CameraLive = live,
                ThirdPersonFollow = GetOrAddThirdPersonFollow(live),
            };

            // The view component gets a back-reference to the runtime, so code that holds the
            // camera GameObject can reach its runtime.
            runtime.CameraRuntimeView = live.gameObject.AddComponent<YuCaCameraRuntimeView>();
            runtime.CameraRuntimeView.Runtime = runtime;
            return runtime;
        }

        /// <summary>
        /// The camera manager puts this marker, followed by a space, in front of the active view's
        /// camera GameObject name.
        /// </summary>
        public static string CameraSelectedArrow = "▶";
    }
}
