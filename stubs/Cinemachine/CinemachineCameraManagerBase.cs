// Stand-in for Unity.Cinemachine.CinemachineCameraManagerBase: a virtual camera that holds the cameras among its
// children and each frame asks its subclass for the live one; a change of live child blends over a fixed time, the
// first is a cut. CinemachinePlacement gives its live child's pose, moving from the old one's while blending.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Cinemachine
{
    public abstract class CinemachineCameraManagerBase : CinemachineVirtualCameraBase
    {
        private const float BlendTime = 0.5f;

        public DefaultTargetSettings DefaultTarget;

        private readonly List<CinemachineVirtualCameraBase> _childCameras = new();
        private float _blendStart;

        internal CinemachineVirtualCameraBase LiveChild { get; private set; }
        internal CinemachineVirtualCameraBase BlendFrom { get; private set; }
        internal float BlendWeight => BlendFrom == null ? 1f : Mathf.Clamp01((Time.time - _blendStart) / BlendTime);

        /// <summary>The cameras among the direct children, refilled in place on each read.</summary>
        public List<CinemachineVirtualCameraBase> ChildCameras
        {
            get
            {
                _childCameras.Clear();
                foreach (Transform child in transform)
                    if (child.TryGetComponent(out CinemachineVirtualCameraBase camera))
                        _childCameras.Add(camera);
                return _childCameras;
            }
        }

        /// <summary>True while a change of live child blends; a choice made since the last frame counts at once.</summary>
        public bool IsBlending
        {
            get
            {
                LiveChild = ChooseCurrentCamera(Vector3.up, 0f);
                return BlendWeight < 1f;
            }
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Update()
        {
            LiveChild = ChooseCurrentCamera(Vector3.up, Time.deltaTime);
        }

        protected abstract CinemachineVirtualCameraBase ChooseCurrentCamera(Vector3 worldUp, float deltaTime);

        protected void SetLiveChild(CinemachineVirtualCameraBase cam, Vector3 worldUp, float deltaTime)
        {
            if (cam == LiveChild) return;
            BlendFrom = LiveChild;
            _blendStart = Time.time;
            LiveChild = cam;
        }

        [Serializable]
        public struct DefaultTargetSettings
        {
            public bool Enabled;
            public CameraTarget Target;
        }
    }
}
