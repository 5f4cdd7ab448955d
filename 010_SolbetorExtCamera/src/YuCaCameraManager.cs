/*
 * Builds one camera runtime per view and routes per-frame camera input to whichever runtime is
 * active. LateTick is the per-frame entry point. It rotates the camera, copies platform-rotation
 * state to the inactive views, zooms, syncs yaw and pitch between Default and Aim, and then copies
 * platform state again. Rotation binding applies one source transform to every view's tracking
 * target. Only one source is bound at a time, and rebinding first unbinds the old source while
 * keeping the active target's world rotation. Rotate, zoom, view switching and aim sync do nothing
 * while IsRebinding is true.
 */
using System;
using Unity.Cinemachine;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    [Serializable]
    public sealed class YuCaCameraManager : YuCaCameraManagerBase<YuCaCameraView, YuCaCameraManagerConfig, YuCaCameraRuntime>
    {
        /// <summary>
        /// Created in Awake and seeded with NoClipMode's value at that moment.
        /// </summary>
        private TaltaLorStateTracker _inputState;

        /// <summary>
        /// Holds the single bound rotation source, or null when nothing is bound. It is set by
        /// BindRotation and cleared only by the private UnbindRotation overload.
        /// </summary>
        private Transform _rotationSource;
        private YuCaRotationBindingMode _rotationBindingMode;

        public bool NoClipMode { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override YuCaCameraRuntime CreateRuntime(YuCaCameraView view)
        {
            // Each runtime gets the view, this manager's transform, the shared TrackingTargetRoot
            // and that view's own config.
            return YuCaCameraFactory.Create(view, transform, TrackingTargetRoot, Config.GetCameraConfig(view));
        }

        protected override YuCaCameraView GetTemporaryView() => YuCaCameraView.Temporary;

        protected override void Awake()
        {
            base.Awake();
            _inputState = new TaltaLorStateTracker(NoClipMode);

            // The tracking root is reparented at startup only when a default target is enabled and
            // actually has a tracking target.
            if (DefaultTarget.Enabled && DefaultTarget.Target.TrackingTarget != null)
            {
                SetTrackingTargetParent(DefaultTarget.Target.TrackingTarget);
            }
        }

        protected override void Update()
        {
            base.Update();

            // The callbacks run only when NoClipMode changes, and they act on every view's runtime.
            _inputState.ProcessInOut(NoClipMode,
                () => { SetAvoidObstaclesForAllViews(false); },
                () => { SetAvoidObstaclesForAllViews(true); });
        }

        /// <summary>
        /// Every view listed by TaltaLorEnumCycle is set, not only the active one, so a later view
        /// switch keeps the same obstacle setting.
        /// </summary>
        private void SetAvoidObstaclesForAllViews(bool enabled)
        {
            foreach (var viewType in TaltaLorEnumCycle<YuCaCameraView>.Values)
            {
                GetRuntime(viewType).ThirdPersonFollow.AvoidObstacles.Enabled = enabled;
            }
        }

        /// <summary>
        /// Look input reaches only the active runtime's camera view.
        /// </summary>
        void CameraRotate(Vector2 input)
        {
            if (IsRebinding) return;

            ActiveRuntime.CameraRuntimeView.UpdateRotateHandle(input);
        }

        void CameraZoom(float input, float deltaTime)
        {
            if (IsRebinding) return;

            ActiveRuntime.CameraRuntimeView.UpdateZoomHandle(input, deltaTime);
        }

        /// <summary>
        /// This is called every Update with the current hold state, so it keeps requesting Aim
        /// while held and Default once released. The two view arguments swap order between the
        /// branches.
        /// </summary>
        public void CameraSwitchViewAimDefault(bool aimHold)
        {
            if (IsRebinding) return;

            if (aimHold)
            {
                SetCameraView(YuCaCameraView.Aim, YuCaCameraView.Default);
            }
            else
            {
                SetCameraView(YuCaCameraView.Default, YuCaCameraView.Aim);
            }
        }

        /// <summary>
        /// The active view's runtime is passed first and its partner second. Death, FirstPerson and
        /// Temporary match no case, so nothing is synced for them.
        /// </summary>
        public void CameraAimSync()
        {
            if (IsRebinding) return;

            switch (CameraView)
            {
                case YuCaCameraView.Default:
                    CameraYawPitchSync(GetRuntime(YuCaCameraView.Default), GetRuntime(YuCaCameraView.Aim));
                    break;
                case YuCaCameraView.Aim:
                    CameraYawPitchSync(GetRuntime(YuCaCameraView.Aim), GetRuntime(YuCaCameraView.Default));
                    break;
            }
        }

        /// <summary>
        /// A null source is ignored. The same source with the same mode is a no-op, but the same
        /// source with a new mode unbinds and rebinds. The previous source is unbound before every
        /// view binds the new one with the captured rotation.
        /// </summary>
        public void BindRotation(Transform source, YuCaRotationBindingMode mode)
        {
            if (source == null) return;
            if (ReferenceEquals(_rotationSource, source) && _rotationBindingMode == mode) return;

            // This rotation is captured before unbinding, so the old binding's unbind and the new
            // binding on every view both start from the rotation the player currently sees.
            Quaternion activeRotation = ActiveTrackingTargetSub.transform.rotation;
            UnbindRotation(_rotationSource, activeRotation);
            _rotationSource = source;
            _rotationBindingMode = mode;

            foreach (var viewType in TaltaLorEnumCycle<YuCaCameraView>.Values)
            {
                GetRuntime(viewType).TrackingTargetSub.BindRotation(source, mode, activeRotation);
            }
        }

        /// <summary>
        /// Only the currently bound source can be unbound; any other transform is ignored.
        /// </summary>
        public void UnbindRotation(Transform source)
        {
            if (source == null) return;
            if (!ReferenceEquals(source, _rotationSource)) return;

            UnbindRotation(source, ActiveTrackingTargetSub.transform.rotation);
        }

        /// <summary>
        /// Each tracking target drops the binding while keeping preserveWorldRotation. Its
        /// resulting yaw and pitch are then pushed into the camera view so the two agree.
        /// </summary>
        void UnbindRotation(Transform source, Quaternion preserveWorldRotation)
        {
            if (source == null) return;
            if (!ReferenceEquals(source, _rotationSource)) return;

            foreach (var viewType in TaltaLorEnumCycle<YuCaCameraView>.Values)
            {
                var runtime = GetRuntime(viewType);
                var target = runtime.TrackingTargetSub;

                target.UnbindRotation(source, preserveWorldRotation);
                runtime.CameraRuntimeView.SyncRotation(target.CameraYaw, target.CameraPitch);
            }

            _rotationSource = null;
        }

        /// <summary>
        /// Every view's tracking target faces the character's forward, and its camera yaw and pitch
        /// are reset to 0, 0.
        /// </summary>
        public void AlignCameraToCharacterForward()
        {
            foreach (var viewType in TaltaLorEnumCycle<YuCaCameraView>.Values)
            {
                var runtime = GetRuntime(viewType);

                runtime.TrackingTargetSub.AlignToCharacterForward();
                runtime.CameraRuntimeView.SyncRotation(0, 0);
            }
        }

        /// <summary>
        /// This runs only while the active target is platform-bound. It copies that state into
        /// every other view, so switching views starts from the same platform rotation.
        /// </summary>
        void SyncPlatformCameraState()
        {
            if (!ActiveTrackingTargetSub.IsPlatformRotationBound) return;

            foreach (var viewType in TaltaLorEnumCycle<YuCaCameraView>.Values)
            {
                if (viewType == CameraView) continue;

                GetRuntime(viewType).TrackingTargetSub.CopyPlatformRotationStateFrom(ActiveTrackingTargetSub);
            }
        }

        /// <summary>
        /// Platform state is copied right after rotation and again after aim sync, so inactive
        /// views end the frame matching the active view's final state.
        /// </summary>
        public void LateTick(YuCaCameraIntent intent, float deltaTime)
        {
            CameraRotate(intent.LookVector);
            SyncPlatformCameraState();
            CameraZoom(intent.ZoomAxis, deltaTime);
            CameraAimSync();
            SyncPlatformCameraState();
        }
    }
}
