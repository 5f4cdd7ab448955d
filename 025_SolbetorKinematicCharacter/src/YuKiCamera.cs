/*
 * Orbits a camera around a followed transform, driven once per frame through ExternalLateUpdate
 * with zoom and rotation input. On first read, Config clones the serialized config asset so
 * runtime changes to angle and distance stay off the asset, clamps the clone, sets the camera's
 * field of view and publishes the view mode to YuKiCameraService. SetFollowTransformPoint must run
 * first; until then ExternalLateUpdate returns at once. Each update turns input into a smoothed
 * rotation, moves a zoom target and smooths the follow position. HandleObstructions then
 * sphere-casts back from that position and eases the clone's currentDistance toward either the
 * nearest hit or the zoom target.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    [RequireComponent(typeof(Camera))]
    public sealed class YuKiCamera : TaltaLorMonoBehaviour
    {
        [SerializeField] private YuKiCrosshairView _crosshairNoneView;
        [SerializeField] private YuKiCrosshairView _crosshairWeaponView;
        
        /// <summary>
        /// HandleObstructions discards any hit whose collider matches one of these by reference,
        /// using one linear scan per hit.
        /// </summary>
        [SerializeField] private List<Collider> _ignoredColliders = new();
        
        [TaltaLorInlineScriptableObject(false)]
        [SerializeField] private YuKiCameraConfigSo _configSo;
        /// <summary>
        /// Runtime clone that every read and write goes through, via Config; it is null until
        /// Config is first read.
        /// </summary>
        private YuKiCameraConfigSo _configSoInstance;
        
        [TaltaLorInlineScriptableObject(false)]
        public YuKiCameraConfigSo Config
        {
            // Clones lazily on first read. Outside play mode, ConfigInstanceChanged returns null,
            // so the getter returns null and tries again on the next read.
            get
            {
                if (!_configSoInstance && _configSo)
                {
                    _configSoInstance = ConfigInstanceChanged(_configSo);

                    if (_configSoInstance)
                    {
                        YuKiCameraService.SetViewMode(_configSoInstance.cameraViewMode);
                    }
                }
                
                return _configSoInstance;
            }
            // A null value is ignored. The previous clone is destroyed before it is replaced, and
            // the new value is cloned, so the passed asset itself is not changed.
            set
            {
                if (!value)
                {
                    return;
                }
                
                if (_configSoInstance)
                {
                    Destroy(_configSoInstance);
                }

                _configSoInstance = ConfigInstanceChanged(value);
                YuKiCameraService.SetViewMode(_configSoInstance.cameraViewMode);
            }
        }

        /// <summary>
        /// Clones the asset and clamps the clone. For example, currentDistance 12 with a range of
        /// 2..10 becomes 10, and verticalAngle is clamped the same way. It resets _targetDistance
        /// so zooming starts from the clamped distance. It writes fieldOfView through
        /// CameraAttached, which is set in Awake.
        /// </summary>
        private YuKiCameraConfigSo ConfigInstanceChanged(YuKiCameraConfigSo configSo)
        {
            if (configSo == null || !Application.isPlaying)
            {
                return null;
            }

            var instance = Instantiate(configSo);
            instance.currentDistance = Mathf.Clamp(instance.currentDistance, instance.minDistance, instance.maxDistance);
            instance.verticalAngle = Mathf.Clamp(instance.verticalAngle, instance.minVerticalAngle, instance.maxVerticalAngle);
            CameraAttached.fieldOfView = instance.cameraFieldOfView;
            _targetDistance = instance.currentDistance;

            return instance;
        }

        /// <summary>
        /// Horizontal facing of the orbit around the follow transform's up axis. Each update
        /// rotates it by yaw input and projects it back onto that plane.
        /// </summary>
        public Vector3 PlanarDirection { get; set; }

        public bool RotateWithPhysicsMover => Config.rotateWithPhysicsMover;
        public YuKiCrosshairView CrosshairNoneView => _crosshairNoneView;
        public YuKiCrosshairView CrosshairWeaponView => _crosshairWeaponView;
        public List<Collider> IgnoredColliders => _ignoredColliders;
        public Camera CameraAttached { get; private set; }

        /// <summary>
        /// Zoom target mapped to 0 at minDistance and 1 at maxDistance. It uses _targetDistance,
        /// not the distance shortened by obstructions.
        /// </summary>
        public float ZoomNormalized => _zoomNormalized;

        private Transform _followTransformPoint;
        private float _targetDistance;
        private float _zoomNormalized;

        #region Distance / Obstruction cache (alloc-free)

        /// <summary>
        /// SphereCastNonAlloc drops any hits beyond these 32 slots.
        /// </summary>
        private const int MaxObstructions = 32;
        private readonly RaycastHit[] _obstructions = new RaycastHit[MaxObstructions];
        
        /// <summary>
        /// Set on every HandleObstructions call. It makes the next zoom input restart from the
        /// shortened distance.
        /// </summary>
        private bool _distanceIsObstructed;
        private RaycastHit _obstructionHit;
        
        private int _obstructionCount;
        private float _obstructionTime;

        #endregion

        /// <summary>
        /// Smoothed follow point, used both as the orbit centre and as the origin of the
        /// obstruction cast.
        /// </summary>
        private Vector3 _currentFollowPosition;
        
        /// <summary>
        /// RequireComponent guarantees the Camera. The planar direction gets a default so the orbit
        /// has a facing before any follow target is set.
        /// </summary>
        private void Awake()
        {
            CameraAttached = GetComponent<Camera>();
            PlanarDirection = Vector3.forward;
        }
        
        /// <summary>
        /// Snaps the camera into place with no smoothing: it faces yaw from the target's forward,
        /// then pitch from verticalAngle, and sits currentDistance behind. A null target is
        /// ignored.
        /// </summary>
        public void SetFollowTransformPoint(Transform t)
        {
            if (!t)
            {
                return;
            }

            _followTransformPoint = t;
            PlanarDirection = _followTransformPoint.forward;

            var orbitRotation = Quaternion.LookRotation(PlanarDirection, _followTransformPoint.up);
            var verticalRotation = Quaternion.Euler(Config.verticalAngle, 0f, 0f);
            transform.rotation = orbitRotation * verticalRotation;
            _currentFollowPosition = _followTransformPoint.position;
            
            transform.position = _followTransformPoint.position - transform.forward * Config.currentDistance;
        }
        
        /// <summary>
        /// Passes zero input, so following, smoothing and obstruction handling keep running.
        /// </summary>
        public void ExternalLateUpdate(float deltaTime)
        {
            ExternalLateUpdate(deltaTime, 0f, Vector3.zero);
        }
        
        public void ExternalLateUpdate(
            float deltaTime,
            float zoomInput,
            Vector3 rotationInput)
        {
            if (!_followTransformPoint)
            {
                return;
            }

            // First-person view ignores zoom input.
            if (Config.cameraViewMode == YuKiCameraViewMode.FirstPerson)
            {
                zoomInput = 0f;    
            }
            
            // In top-down view, all rotation is dropped when canRotate is false; otherwise only
            // yaw is kept and pitch stays fixed.
            if (Config.cameraViewMode == YuKiCameraViewMode.TopDown)
            {
                if (!Config.canRotate)
                {
                    rotationInput = Vector3.zero;
                }
                else
                {
                    rotationInput.y = 0f;    
                }
            }
            
            if (Config.invertX)
            {
                rotationInput.x *= -1f;
            }

            if (Config.invertY)
            {
                rotationInput.y *= -1f;
            }

            // Yaw in degrees around the follow up axis. For example, input 2 at rotationSpeed 1.3
            // gives 2.6 degrees.
            var yawRotation = Quaternion.Euler(_followTransformPoint.up * (rotationInput.x * Config.rotationSpeed));
            PlanarDirection = yawRotation * PlanarDirection;
            // The double cross product up×(d×up) equals d−(d·up)up, removing any part of the
            // direction along up so it stays in the horizontal plane.
            PlanarDirection = Vector3.Cross(_followTransformPoint.up, Vector3.Cross(PlanarDirection, _followTransformPoint.up));
            var planarRot = Quaternion.LookRotation(PlanarDirection, _followTransformPoint.up);

            // Pitch is stored on the cloned config so it carries over between frames. Positive y
            // input lowers the angle, and the result is clamped to the configured range.
            Config.verticalAngle -= rotationInput.y * Config.rotationSpeed;
            Config.verticalAngle = Mathf.Clamp(Config.verticalAngle, Config.minVerticalAngle, Config.maxVerticalAngle);
            var verticalRot = Quaternion.Euler(Config.verticalAngle, 0f, 0f);
            // 1−exp(−sharpness·dt) gives smoothing that does not depend on frame rate. With
            // sharpness 10000 and dt 0.016 the factor is about 1, which is effectively a snap.
            var targetRotation = Quaternion.Slerp(
                transform.rotation,
                planarRot * verticalRot,
                1f - Mathf.Exp(-Config.rotationSharpness * deltaTime)
            );
            transform.rotation = targetRotation;

            // While the view is obstructed, a zoom input restarts the target from the visible,
            // shortened distance, so zooming works from what is on screen.
            if (_distanceIsObstructed && Mathf.Abs(zoomInput) > 0f)
            {
                _targetDistance = Config.currentDistance;
            }

            // For example, zoom input −1 at speed 5 from target 6 gives 1, which is then clamped
            // up to minDistance 2.
            _targetDistance += zoomInput * Config.distanceMovementSpeed;
            _targetDistance = Mathf.Clamp(_targetDistance, Config.minDistance, Config.maxDistance);
            _zoomNormalized = Mathf.InverseLerp(Config.minDistance, Config.maxDistance, _targetDistance);

            _currentFollowPosition = Vector3.Lerp(
                _currentFollowPosition,
                _followTransformPoint.position,
                (1f - Mathf.Exp(-Config.followingSharpness * deltaTime))
            );
            
            // Has to run after _targetDistance and _currentFollowPosition are updated, because the
            // cast uses both. It updates the currentDistance read on the next line.
            HandleObstructions(deltaTime);

            var targetPosition = _currentFollowPosition
                - (targetRotation * Vector3.forward) * Config.currentDistance;

            // Framing offsets are added after the distance is resolved, so the obstruction cast
            // does not include them.
            targetPosition += transform.right * Config.followPointFraming.x;
            targetPosition += transform.up * Config.followPointFraming.y;

            transform.position = targetPosition;
        }

        /// <summary>
        /// Finds the nearest valid hit along the camera's back direction and eases currentDistance
        /// toward it; with no hit, it eases back toward the zoom target.
        /// </summary>
        private void HandleObstructions(float deltaTime)
        {
            // An infinite distance serves as the no-hit marker.
            var closestHit = default(RaycastHit);
            closestHit.distance = Mathf.Infinity;

            // Top-down view skips the cast, so the distance always eases toward the target.
            if (Config.cameraViewMode != YuKiCameraViewMode.TopDown)
            {
                // The cast length is _targetDistance, so obstacles beyond the wanted zoom do not
                // matter.
                _obstructionCount = Physics.SphereCastNonAlloc(
                    _currentFollowPosition,
                    Config.obstructionCheckRadius,
                    -transform.forward,
                    _obstructions,
                    _targetDistance,
                    Config.obstructionLayers,
                    QueryTriggerInteraction.Ignore
                );

                for (var i = 0; i < _obstructionCount; i++)
                {
                    var ignored = false;

                    for (var j = 0; j < _ignoredColliders.Count; j++)
                    {
                        if (_ignoredColliders[j] == _obstructions[i].collider)
                        {
                            ignored = true;
                            break;
                        }
                    }

                    // Zero-distance hits, which Unity reports for colliders already overlapping at
                    // the cast start, are skipped along with ignored colliders.
                    if (!ignored && _obstructions[i].distance < closestHit.distance && _obstructions[i].distance > 0)
                    {
                        closestHit = _obstructions[i];
                    }
                }
            }

            if (closestHit.distance < Mathf.Infinity &&
                Config.cameraViewMode != YuKiCameraViewMode.TopDown)
            {
                _distanceIsObstructed = true;
                // Pulls the camera in toward the hit at obstructionSharpness.
                Config.currentDistance = Mathf.Lerp(
                    Config.currentDistance,
                    closestHit.distance,
                    1f - Mathf.Exp(-Config.obstructionSharpness * deltaTime)
                );
            }
            else
            {
                _distanceIsObstructed = false;
                // Eases the camera back out to the zoom target at distanceMovementSharpness.
                Config.currentDistance = Mathf.Lerp(
                    Config.currentDistance,
                    _targetDistance,
                    1f - Mathf.Exp(-Config.distanceMovementSharpness * deltaTime)
                );
            }
        }
    }
}
