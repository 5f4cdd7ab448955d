/*
 * Turns look and zoom input for one view into yaw, pitch and distance on its tracking-target sub,
 * using rotation and zoom settings copied from a camera config. ApplyCameraConfig pushes settings,
 * follow and lens values into the live components, resets the sub to its defaults, and marks the
 * rotation targets for re-seeding. UpdateRotateHandle eases toward accumulated target angles, or
 * passes input to the sub while it is bound to a platform. UpdateZoomHandle moves a clamped target
 * distance and eases the current distance toward it. Runtime must be set first, since the sub,
 * follow and camera are all read through it.
 */
using System;
using Unity.Cinemachine;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    #region 타입 __ YuCaCameraRuntimeView

    public sealed class YuCaCameraRuntimeView : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Runtime-only copies that ApplyCameraConfig overwrites from Config. The clamps and
        /// smoothing below read these.
        /// </summary>
        [NonSerialized]
        public YuCaZoomSettings     ZoomSettings     = new YuCaZoomSettings();
        
        [NonSerialized]
        public YuCaRotationSettings RotationSettings = new YuCaRotationSettings();
        
        public YuCaCameraConfig     Config           { get; set; }
        public YuCaCameraRuntime    Runtime          { get; set; }
        
        
        float              _targetYaw;
        float              _targetPitch;
        bool               _rotationInitialized;

        /// <summary>
        /// Copies the live zoom, rotation and follow values back into Config. LoadFromConfig does
        /// the reverse, without the lens step that ApplyCameraConfig also performs.
        /// </summary>
        void SaveToConfig()
        {
            Config.ApplyFromZoom(ZoomSettings);
            Config.ApplyFromRotation(RotationSettings);
            Config.ApplyFromThirdPersonFollow(Runtime.ThirdPersonFollow);
        }
        
        void LoadFromConfig()
        {
            Config.ApplyToZoom(ZoomSettings);
            Config.ApplyToRotation(RotationSettings);
            Config.ApplyToThirdPersonFollow(Runtime.ThirdPersonFollow);
        }
        
        YuCaTrackingTargetSub TrackingTargetSub    => Runtime.TrackingTargetSub;
        CinemachineThirdPersonFollow ThirdPersonFollow => Runtime.ThirdPersonFollow;
        CinemachineCamera CameraLive                     => Runtime.CameraLive;

        /// <summary>
        /// The targets are read back from the sub after assignment, so they hold the pitch the
        /// CameraPitch setter clamped. For example, 95 with a max of 80 stores 80, and the next
        /// input starts from there without a jump.
        /// </summary>
        public void SyncRotation(float yaw, float pitch)
        {
            TrackingTargetSub.CameraYaw = yaw;
            TrackingTargetSub.CameraPitch = pitch;
            _targetYaw = TrackingTargetSub.CameraYaw;
            _targetPitch = TrackingTargetSub.CameraPitch;
            _rotationInitialized = true;
        }

        public void UpdateRotateHandle(Vector2 look)
        {
            if (!RotationSettings.enabled)
            {
                return;
            }

            // While bound, the sub applies input to its platform-relative rotation, and the
            // targets here are left stale until reseeded.
            if (TrackingTargetSub.IsPlatformRotationBound)
            {
                TrackingTargetSub.UpdatePlatformLook(look, RotationSettings, Time.deltaTime);
                return;
            }

            // Lazy seeding after ApplyCameraConfig cleared the flag, so the first input continues
            // from the reset angles.
            if (!_rotationInitialized)
            {
                _targetYaw = TrackingTargetSub.CameraYaw;
                _targetPitch = TrackingTargetSub.CameraPitch;
                _rotationInitialized = true;
            }

            _targetYaw += look.x * (RotationSettings.invertYaw ? -1 : 1);
            // Positive pitch tilts the view downward, so by default positive look.y lowers pitch
            // and looks up.
            _targetPitch += look.y * (RotationSettings.invertPitch ? 1 : -1);
            // Clamping the target keeps input past a limit from piling up range that must be
            // undone before the camera moves back.
            _targetPitch = Mathf.Clamp(_targetPitch,
                RotationSettings.minPitchAngle,
                RotationSettings.maxPitchAngle);

            // Frame-rate independent easing: sharpness 20 at dt 1/60 gives about 0.28, closing
            // roughly 28% of the gap each frame.
            var factor = 1f - Mathf.Exp(-RotationSettings.rotationSharpness * Time.deltaTime);
            // LerpAngle takes the shortest way across the 360 wrap, since _targetYaw accumulates
            // without wrapping.
            TrackingTargetSub.CameraYaw = Mathf.LerpAngle(
                TrackingTargetSub.CameraYaw,
                _targetYaw,
                factor);
            TrackingTargetSub.CameraPitch = Mathf.Lerp(
                TrackingTargetSub.CameraPitch,
                _targetPitch,
                factor);
        }

        /// <summary>
        /// Example with invertZoom true and speed 5: input 1 moves the target from 12 to 7, clamped
        /// to [minDistance, maxDistance]. Easing runs even when zoom is disabled, so a pending
        /// target is still reached. Sharpness 10 at dt 0.02 gives a factor of about 0.18.
        /// </summary>
        public void UpdateZoomHandle(float zoomInput, float deltaTime)
        {
            if (ZoomSettings.enabled)
            {
                TrackingTargetSub.CameraDistanceTarget = Mathf.Clamp(
                    TrackingTargetSub.CameraDistanceTarget +
                    zoomInput *
                    (ZoomSettings.invertZoom ? -1 : 1) *
                    ZoomSettings.distanceMovementSpeed,
                    ZoomSettings.minDistance,
                    ZoomSettings.maxDistance);
            }

            var factor = 1f - Mathf.Exp(-ZoomSettings.distanceMovementSharpness * deltaTime);
            TrackingTargetSub.CameraDistanceCurrent = Mathf.Lerp(
                TrackingTargetSub.CameraDistanceCurrent,
                TrackingTargetSub.CameraDistanceTarget,
                factor);
            // The eased distance written here is what the crosshair view reads for its scale.
            ThirdPersonFollow.CameraDistance = TrackingTargetSub.CameraDistanceCurrent;
        }

        /// <summary>
        /// Settings must be applied before ReInitAfterConfigChanged, which reads default yaw,
        /// pitch, distance and their limits from them.
        /// </summary>
        public void ApplyCameraConfig(YuCaCameraConfig config)
        {
            Config = config;

            Config.ApplyToZoom(ZoomSettings);
            Config.ApplyToRotation(RotationSettings);
            Config.ApplyToThirdPersonFollow(ThirdPersonFollow);
            Config.ApplyLensToCinemachineCamera(CameraLive);
            
            TrackingTargetSub.ReInitAfterConfigChanged();
            // Clearing the flag makes the next rotate input reseed its targets from the freshly
            // reset angles.
            _rotationInitialized = false;
        }
    }

    #endregion
}
