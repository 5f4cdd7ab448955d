// Stand-in for Unity.Cinemachine.CinemachineCamera: a lens and a tracking target; CinemachinePlacement places it.
using System;
using UnityEngine;

namespace Unity.Cinemachine
{
    public class CinemachineCamera : CinemachineVirtualCameraBase
    {
        public LensSettings Lens = new LensSettings { FieldOfView = 60f };
        public CameraTarget Target;
    }

    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
    }

    [Serializable]
    public struct CameraTarget
    {
        public Transform TrackingTarget;
    }
}
