/*
 * Produces the rotation the camera tracks. Unbound, it is a yaw around the character's up axis
 * plus a pitch around the resulting right axis. Bound to a platform transform, it is that source's
 * rotation times a stored relative rotation. The angle setters and most state changes call
 * UpdateRotation, which writes the rotation directly or, during an unbind blend, only updates the
 * target that LateUpdate slerps toward. When the character's up changes, the stored forward
 * vectors are turned with it so the heading survives tilted ground. CameraRuntimeView and
 * TrackingTargetRoot must be set before any call, since limits and the character basis come from
 * them.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    #region 타입 __ YuCaTrackingTargetSub

    /// <summary>
    /// Order 100 runs this component's LateUpdate after scripts with a lower order, such as the
    /// default 0.
    /// </summary>
    [DefaultExecutionOrder(100)]
    public sealed class YuCaTrackingTargetSub : TaltaLorMonoBehaviour
    {
        public YuCaCameraRuntimeView    CameraRuntimeView    { get; set; }
        public YuCaTrackingTargetRoot   TrackingTargetRoot   { get; set; }
        public Unity.Cinemachine.CinemachineThirdPersonFollow ThirdPersonFollow { get; set; }
        
        float                _cameraYaw;
        float                _cameraPitch;
        /// <summary>
        /// Live and target rotations relative to the source while bound; UpdatePlatformLook slerps
        /// the first toward the second.
        /// </summary>
        Quaternion          _rotationRelative    = Quaternion.identity;
        Quaternion          _targetRotationRelative = Quaternion.identity;
        /// <summary>
        /// Reference heading for yaw: yaw 0 looks along this vector projected on the character's
        /// plane.
        /// </summary>
        Vector3             _characterInitialForward;
        /// <summary>
        /// Fallback heading used when a projection collapses to near zero length.
        /// </summary>
        Vector3             _lastValidForward;
        Vector3             _cameraForward;
        /// <summary>
        /// Latest unbound result, written directly, or used as the slerp goal while
        /// _blendToNormalRotation is set.
        /// </summary>
        Quaternion          _normalTargetRotation = Quaternion.identity;
        Vector3             _lastCharacterUp;
        Transform           _rotationSource;
        YuCaRotationBindingMode _rotationBindingMode;
        bool                _isRotationBound;
        /// <summary>
        /// Pitch accumulated in bound mode, kept within the pitch limits so clamped input turns
        /// only the part that fits.
        /// </summary>
        float               _targetBoundPitch;
        bool                _blendToNormalRotation;

        public float CameraDistanceCurrent   { get; set; }
        public float CameraDistanceTarget    { get; set; }
        public bool  IsPlatformRotationBound => _isRotationBound;
        public Quaternion PlatformRelativeRotation => _rotationRelative;
        
        public Vector3 CharacterUp           => TrackingTargetRoot.transform.up;
        public Vector3 CharacterForward      => TrackingTargetRoot.transform.forward;

        public float CameraYaw
        {
            get => _cameraYaw;
            set
            {
                _cameraYaw = value;
                UpdateRotation();
            }
        }

        /// <summary>
        /// The setter clamps, so assigning 95 with a max of 80 stores 80, and the getter returns
        /// the clamped value.
        /// </summary>
        public float CameraPitch
        {
            get => _cameraPitch;
            set
            {
                _cameraPitch = Mathf.Clamp(value,
                    CameraRuntimeView.RotationSettings.minPitchAngle,
                    CameraRuntimeView.RotationSettings.maxPitchAngle);
                UpdateRotation();
            }
        }

        void LateUpdate()
        {
            if (_isRotationBound)
            {
                // Unity's == is also true for a destroyed source. Passing the field itself
                // satisfies UnbindRotation's ReferenceEquals check, and the current rotation
                // becomes the blend start.
                if (_rotationSource == null)
                {
                    UnbindRotation(_rotationSource, transform.rotation);
                    return;
                }

                UpdateRotation();
                return;
            }

            if (_blendToNormalRotation)
            {
                // This refreshes only _normalTargetRotation, because the blend flag stops
                // UpdateRotation from writing the transform.
                UpdateRotation();
                var sharpness = CameraRuntimeView.RotationSettings.rotationSharpness;
                var factor = sharpness <= 0f
                    ? 1f
                    : 1f - Mathf.Exp(-sharpness * Time.deltaTime);

                transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    _normalTargetRotation,
                    factor);

                // Within 0.05 degrees the blend ends with a snap, and later UpdateRotation calls
                // write the rotation directly again.
                if (Quaternion.Angle(transform.rotation, _normalTargetRotation) <= 0.05f)
                {
                    transform.rotation = _normalTargetRotation;
                    _blendToNormalRotation = false;
                }
            }
        }

        /// <summary>
        /// Takes the character's current forward and up as the new basis, then applies default yaw,
        /// pitch and distance. The bound state is left unchanged.
        /// </summary>
        public void ReInitAfterConfigChanged()
        {
            _characterInitialForward = TrackingTargetRoot.transform.forward;
            _cameraForward           = _characterInitialForward;
            _lastValidForward        = _characterInitialForward;
            _lastCharacterUp         = CharacterUp;
            SetState(CameraRuntimeView.RotationSettings.defaultYawAngle,
                CameraRuntimeView.RotationSettings.defaultPitchAngle,
                CameraRuntimeView.ZoomSettings.defaultDistance);
        }

        /// <summary>
        /// Saves the target distance rather than the eased one. Restore sets both, so the camera
        /// jumps to it with no zoom easing.
        /// </summary>
        public void Capture(ref YuCaCameraState state)
        {
            state.yaw      = _cameraYaw;
            state.pitch    = _cameraPitch;
            state.distance = CameraDistanceTarget;
        }

        public void Restore(in YuCaCameraState state)
        {
            SetState(state.yaw, state.pitch, state.distance);
        }

        /// <summary>
        /// Storing Inverse(source) * world means source * relative reproduces the given world
        /// rotation at bind time, so binding causes no visible jump. A null source is ignored.
        /// Pitch is re-derived from the relative forward, and yaw is left as it was.
        /// </summary>
        public void BindRotation(Transform source, YuCaRotationBindingMode mode,
            Quaternion preserveWorldRotation)
        {
            if (source == null)
            {
                return;
            }

            _rotationSource = source;
            _rotationBindingMode = mode;
            _isRotationBound = true;
            _blendToNormalRotation = false;

            var sourceRotation = GetSourceRotation();
            _rotationRelative = Quaternion.Inverse(sourceRotation) * preserveWorldRotation;
            _targetRotationRelative = _rotationRelative;
            _targetBoundPitch = GetPlatformRelativePitch(_rotationRelative);
            _cameraPitch = _targetBoundPitch;

            UpdateRotation();
        }

        /// <summary>
        /// Runs only when both subs are bound. It copies relative rotations and angles, letting
        /// this sub take over with the same platform-relative orientation.
        /// </summary>
        public void CopyPlatformRotationStateFrom(YuCaTrackingTargetSub source)
        {
            if (source == null || !_isRotationBound || !source._isRotationBound)
            {
                return;
            }

            _rotationRelative = source._rotationRelative;
            _targetRotationRelative = source._targetRotationRelative;
            _cameraYaw = source._cameraYaw;
            _cameraPitch = source._cameraPitch;
            _targetBoundPitch = source._targetBoundPitch;
            UpdateRotation();
        }

        /// <summary>
        /// Yaw turns about the source's up axis, since it is premultiplied in source space, and
        /// pitch turns about the target's own right axis. Only the clamped pitch change is applied:
        /// a target pitch of 75 with max 80 and delta +10 gives nextPitch 80 and turns just 5
        /// degrees.
        /// </summary>
        public void UpdatePlatformLook(Vector2 look, YuCaRotationSettings settings, float deltaTime)
        {
            if (!_isRotationBound || !settings.enabled)
            {
                return;
            }

            var yawDelta = look.x * (settings.invertYaw ? -1f : 1f);
            var pitchDelta = look.y * (settings.invertPitch ? 1f : -1f);
            var nextPitch = Mathf.Clamp(
                _targetBoundPitch + pitchDelta,
                settings.minPitchAngle,
                settings.maxPitchAngle);
            var clampedPitchDelta = nextPitch - _targetBoundPitch;
            _targetBoundPitch = nextPitch;

            _cameraYaw += yawDelta;
            _cameraPitch = nextPitch;

            if (Mathf.Abs(yawDelta) > 0.0001f)
            {
                _targetRotationRelative = Quaternion.AngleAxis(yawDelta, Vector3.up) * _targetRotationRelative;
            }

            if (Mathf.Abs(clampedPitchDelta) > 0.0001f)
            {
                var localRight = _targetRotationRelative * Vector3.right;
                _targetRotationRelative = Quaternion.AngleAxis(clampedPitchDelta, localRight) * _targetRotationRelative;
            }

            // Same exponential easing as the unbound path, applied to the relative rotation
            // instead of the angles.
            var factor = 1f - Mathf.Exp(-settings.rotationSharpness * deltaTime);
            _rotationRelative = Quaternion.Slerp(_rotationRelative, _targetRotationRelative, factor);
            UpdateRotation();
        }

        /// <summary>
        /// Only the currently bound source can unbind. The world rotation is kept, yaw and pitch
        /// are rebased to reproduce it, and LateUpdate then blends from it to the normal rotation.
        /// </summary>
        public void UnbindRotation(Transform source, Quaternion preserveWorldRotation)
        {
            if (!_isRotationBound || !ReferenceEquals(source, _rotationSource))
            {
                return;
            }

            _isRotationBound = false;
            _rotationSource = null;
            transform.rotation = preserveWorldRotation;
            RebaseNormalRotation(preserveWorldRotation);
            _blendToNormalRotation = true;
            UpdateRotation();
        }

        /// <summary>
        /// Looks level along the character's projected forward with yaw and pitch at 0, and does
        /// nothing when that forward is parallel to up. When bound, the relative rotation is
        /// rebuilt so the world rotation matches that heading.
        /// </summary>
        public void AlignToCharacterForward()
        {
            var up = CharacterUp.normalized;
            var forward = Vector3.ProjectOnPlane(CharacterForward, up).normalized;

            if (forward.sqrMagnitude <= 0.0001f)
            {
                return;
            }

            _cameraYaw = 0f;
            _cameraPitch = 0f;
            _targetBoundPitch = 0f;
            _blendToNormalRotation = false;

            _characterInitialForward = forward;
            _cameraForward = forward;
            _lastValidForward = forward;
            _lastCharacterUp = up;

            if (_isRotationBound && _rotationSource != null)
            {
                var worldRotation = Quaternion.LookRotation(forward, up);
                _rotationRelative = Quaternion.Inverse(GetSourceRotation()) * worldRotation;
                _targetRotationRelative = _rotationRelative;
            }

            UpdateRotation();
        }

        /// <summary>
        /// Example: a relative forward with y = 0.5 gives asin 30 degrees and returns -30, since
        /// looking up is negative pitch. The clamp keeps rounding past ±1 from making Asin return
        /// NaN.
        /// </summary>
        private float GetPlatformRelativePitch(Quaternion relativeRotation)
        {
            var localForward = relativeRotation * Vector3.forward;
            return -Mathf.Asin(Mathf.Clamp(localForward.y, -1f, 1f)) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// FollowSourceRotation uses the full source rotation. Other modes keep only the source
        /// heading on the world horizontal plane, fall back to the right axis when forward is
        /// vertical, and use identity when both collapse.
        /// </summary>
        Quaternion GetSourceRotation()
        {
            if (_rotationBindingMode == YuCaRotationBindingMode.FollowSourceRotation)
            {
                return _rotationSource.rotation;
            }

            var forward = Vector3.ProjectOnPlane(_rotationSource.rotation * Vector3.forward, Vector3.up);

            if (forward.sqrMagnitude <= 0.0001f)
            {
                forward = Vector3.ProjectOnPlane(_rotationSource.rotation * Vector3.right, Vector3.up);
            }

            return forward.sqrMagnitude <= 0.0001f
                ? Quaternion.identity
                : Quaternion.LookRotation(forward.normalized, Vector3.up);
        }

        /// <summary>
        /// Example: a camera looking 30 degrees down and 45 degrees to the right of the character's
        /// forward rebases to yaw 45 and pitch 30. The signs follow AngleAxis about up and about
        /// Cross(up, forward), matching UpdateRotation.
        /// </summary>
        void RebaseNormalRotation(Quaternion worldRotation)
        {
            var up = CharacterUp;
            var basisForward = Vector3.ProjectOnPlane(TrackingTargetRoot.transform.forward, up);

            if (basisForward.sqrMagnitude <= 0.0001f)
            {
                basisForward = Vector3.ProjectOnPlane(TrackingTargetRoot.transform.right, up);
            }

            basisForward.Normalize();

            var cameraForward = worldRotation * Vector3.forward;
            var projectedForward = Vector3.ProjectOnPlane(cameraForward, up);

            if (projectedForward.sqrMagnitude <= 0.0001f)
            {
                projectedForward = basisForward;
            }

            projectedForward.Normalize();
            _characterInitialForward = basisForward;
            _cameraForward = projectedForward;
            _lastValidForward = projectedForward;
            _lastCharacterUp = up;
            _cameraYaw = Vector3.SignedAngle(basisForward, projectedForward, up);

            var pitchAxis = Vector3.Cross(up, projectedForward).normalized;
            _cameraPitch = Mathf.Clamp(
                Vector3.SignedAngle(projectedForward, cameraForward, pitchAxis),
                CameraRuntimeView.RotationSettings.minPitchAngle,
                CameraRuntimeView.RotationSettings.maxPitchAngle);
            _targetBoundPitch = _cameraPitch;
        }

        /// <summary>
        /// Pitch and distance are clamped, e.g. 25 with max 20 becomes 20. Current and target
        /// distance are set equal and written to the follow component, so no zoom easing follows.
        /// </summary>
        void SetState(float yaw, float pitch, float distance)
        {
            _cameraYaw = yaw;
            _cameraPitch = Mathf.Clamp(
                pitch,
                CameraRuntimeView.RotationSettings.minPitchAngle,
                CameraRuntimeView.RotationSettings.maxPitchAngle);

            var clampedDistance = Mathf.Clamp(
                distance,
                CameraRuntimeView.ZoomSettings.minDistance,
                CameraRuntimeView.ZoomSettings.maxDistance);

            CameraDistanceCurrent = clampedDistance;
            CameraDistanceTarget = clampedDistance;
            ThirdPersonFollow.CameraDistance = clampedDistance;
            UpdateRotation();
        }

        void UpdateRotation()
        {
            // Bound mode only composes source and relative rotation. A destroyed source leaves the
            // rotation as is until LateUpdate unbinds.
            if (_isRotationBound)
            {
                if (_rotationSource != null)
                {
                    transform.rotation = GetSourceRotation() * _rotationRelative;
                }

                return;
            }

            var up = CharacterUp;

            // For changes over 0.001 degrees, FromToRotation carries both stored forwards along
            // with the up vector. They are then reprojected onto the new plane, and a collapsed
            // camera forward falls back to the last valid heading.
            if (Vector3.Angle(_lastCharacterUp, up) > 0.001f)
            {
                var deltaRotation = Quaternion.FromToRotation(_lastCharacterUp, up);
                _cameraForward = deltaRotation * _cameraForward;
                _characterInitialForward = deltaRotation * _characterInitialForward;
                _cameraForward = Vector3.ProjectOnPlane(_cameraForward, up);
                _characterInitialForward = Vector3.ProjectOnPlane(_characterInitialForward, up);

                if (_cameraForward.sqrMagnitude > 0.0001f)
                {
                    _cameraForward.Normalize();
                    _lastValidForward = _cameraForward;
                }
                else
                {
                    _cameraForward = _lastValidForward;
                }

                if (_characterInitialForward.sqrMagnitude > 0.0001f)
                {
                    _characterInitialForward.Normalize();
                }

                _lastCharacterUp = up;
            }

            // Yaw is measured from _characterInitialForward, the heading captured at reinit or
            // rebase, not from the character's live forward.
            var baseForward = Quaternion.AngleAxis(_cameraYaw, up) * _characterInitialForward;
            baseForward = Vector3.ProjectOnPlane(baseForward, up);

            if (baseForward.sqrMagnitude > 0.0001f)
            {
                baseForward.Normalize();
                _cameraForward = baseForward;
                _lastValidForward = baseForward;
            }
            else
            {
                baseForward = _lastValidForward;
                _cameraForward = baseForward;
            }

            // The right axis is Cross(up, forward), so positive pitch tilts downward; the default
            // 20 looks 20 degrees down.
            var right = Vector3.Cross(up, baseForward).normalized;
            var pitchRotation = Quaternion.AngleAxis(_cameraPitch, right);
            var finalForward = pitchRotation * baseForward;
            var finalUp = pitchRotation * up;

            // Using the pitched up vector keeps the rotation free of roll.
            _normalTargetRotation = Quaternion.LookRotation(finalForward, finalUp);
            if (!_blendToNormalRotation)
            {
                transform.rotation = _normalTargetRotation;
            }
        }
        
        void OnDrawGizmos()
        {
            if (TrackingTargetRoot == null)
            {
                return;
            }

            YuCaTrackingTargetSubHelper.OnDrawGizmos(TrackingTargetRoot.transform.position,
                TrackingTargetRoot.transform.forward,
                TrackingTargetRoot.transform.up);
        }
    }

    public static class YuCaTrackingTargetSubHelper
    {
        public static void OnDrawGizmos(Vector3 position, Vector3 forward, Vector3 up)
        {
        }
    }

    #endregion
}
