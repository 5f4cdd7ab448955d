/*
 * Every _updateInterval frames, finds YuCaCameraOccludable objects between the active camera and
 * the object the tracking root is parented to, and hides or fades them. Five rays are cast from a
 * point behind the camera toward the target collider. They aim at the corners and centre of a
 * rectangle sized from the collider bounds projected onto the camera's right and up axes. An
 * occludable counts only when at least _requiredHits rays hit it. ApplyState compares the result
 * with the previous pass, calling SetVisible on objects that dropped out and SetOccluded on new
 * ones, and losing the target or disabling the component restores everything.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;

namespace Solbetor.ExtCamera
{
    [RequireComponent(typeof(YuCaCameraManager))]
    public sealed class YuCaCameraOcclusionSystem : MonoBehaviour
    {
        /// <summary>
        /// Offsets are in units of the projected half-width and half-height. For example, (-1, 1)
        /// is the upper-left corner and (0, 0) is the centre.
        /// </summary>
        static readonly Vector2[] TargetOffsets = new[]
        {
            new Vector2(-1, 1),
            new Vector2(1, 1),
            new Vector2(0, 0),
            new Vector2(-1, -1),
            new Vector2(1, -1),
        };

        [Header("Update")]
        [SerializeField, Min(1)] int _updateInterval = 1;

        [Header("Occlusion")]
        [SerializeField, Min(1)] int _requiredHits = 2;

        /// <summary>
        /// The origin is pulled back so that a collider the camera sits in or just in front of is
        /// still crossed, because a ray does not report colliders it starts inside.
        /// </summary>
        [Header("Cast")]
        [SerializeField, Min(0)] float _castBackDistance = 2f;
        /// <summary>
        /// The buffer is allocated once in Awake, so inspector changes made afterwards have no
        /// effect. Hits beyond its size on one ray are not returned.
        /// </summary>
        [SerializeField, Min(1)] int _hitBufferSize = 32;
        [SerializeField] LayerMask _occlusionMask;

        [Header("Debug")]
        [SerializeField] bool _debug;

        readonly HashSet<YuCaCameraOccludable> _currentOccluders = new();
        readonly HashSet<YuCaCameraOccludable> _previousOccluders = new();
        /// <summary>
        /// This is a per-ray set, so an occludable with several colliders on one ray adds only one
        /// hit.
        /// </summary>
        readonly HashSet<YuCaCameraOccludable> _castOccluders = new();
        readonly Dictionary<YuCaCameraOccludable, int> _hitCounts = new();
        /// <summary>
        /// Null lookups are cached too, so colliders without an occludable parent are searched only
        /// once. Entries are never removed.
        /// </summary>
        readonly Dictionary<Collider, YuCaCameraOccludable> _colliderCache = new();

        RaycastHit[] _hitBuffer;
        YuCaCameraManager _cameraManager;
        int _frameCounter;

        void Awake()
        {
            _cameraManager = GetComponent<YuCaCameraManager>();
            _hitBuffer = new RaycastHit[_hitBufferSize];
        }

        /// <summary>
        /// Every _updateInterval frames, casts from the active camera toward the object the tracking
        /// root follows; without that object or its collider, nothing stays occluded.
        /// </summary>
        void LateUpdate()
        {
            if (++_frameCounter < _updateInterval) return;
            _frameCounter = 0;

            // The target is the parent of the tracking root, meaning the object it is attached to,
            // not the root itself.
            var target = _cameraManager.ActiveTrackingTargetSub.TrackingTargetRoot.transform.parent;
            if (target == null || !target.TryGetComponent(out Collider targetCollider))
            {
                ClearOcclusion();
                return;
            }

            CollectOccluders(_cameraManager.ActiveCamera, target, targetCollider);
            ApplyState();
        }

        void CollectOccluders(
            CinemachineVirtualCameraBase camera,
            Transform targetRoot,
            Collider targetCollider)
        {
            _currentOccluders.Clear();
            _hitCounts.Clear();

            Vector3 cameraPosition = camera.transform.position;

            Vector3 cameraToTarget = targetRoot.position - cameraPosition;

            float distance = cameraToTarget.magnitude;
            // If the camera sits at the target, the method returns with an empty set, so
            // ApplyState restores everything that was occluded.
            if (distance <= Mathf.Epsilon) return;
            cameraToTarget /= distance;

            // Start the cast behind the camera
            Vector3 castOrigin = cameraPosition - cameraToTarget * _castBackDistance;

            Vector3 cameraForward = _cameraManager.ActiveForward;
            Vector3 cameraRight = _cameraManager.ActiveRight;

            if (cameraForward.sqrMagnitude <= Mathf.Epsilon ||
                cameraRight.sqrMagnitude <= Mathf.Epsilon)
                return;

            cameraForward.Normalize();
            cameraRight.Normalize();

            // With forward (0, 0, 1) and right (1, 0, 0) this yields (0, 1, 0). The result is zero
            // when forward and right are parallel.
            Vector3 cameraUp = Vector3.Cross(cameraForward, cameraRight);

            if (cameraUp.sqrMagnitude <= Mathf.Epsilon)
                return;

            cameraUp.Normalize();

            Bounds targetBounds = targetCollider.bounds;
            Vector3 targetCenter = targetBounds.center;
            Vector3 extents = targetBounds.extents;

            // This is the bounds' half-size along each axis. For example, extents (0.5, 1, 0.5)
            // with right (1, 0, 0) and up (0, 1, 0) give halfWidth 0.5 and halfHeight 1.
            float halfWidth =
                Vector3.Dot(extents, new Vector3(Mathf.Abs(cameraRight.x), Mathf.Abs(cameraRight.y), Mathf.Abs(cameraRight.z)));
            float halfHeight =
                Vector3.Dot(extents, new Vector3(Mathf.Abs(cameraUp.x), Mathf.Abs(cameraUp.y), Mathf.Abs(cameraUp.z)));

            for (int i = 0; i < TargetOffsets.Length; i++)
            {
                var offset = TargetOffsets[i];

                Vector3 sampleTargetPoint =
                    targetCenter +
                    cameraRight * (offset.x * halfWidth) +
                    cameraUp * (offset.y * halfHeight);

                // Corner samples can fall outside curved colliders, so they are pulled onto the
                // collider surface. A point already inside is returned as is.
                var targetPoint = targetCollider.ClosestPoint(sampleTargetPoint);
                var direction = targetPoint - castOrigin;
                float maxDistance = direction.magnitude;
                // A zero-length ray is skipped and contributes no hits.
                if (maxDistance <= Mathf.Epsilon) continue;

                direction /= maxDistance;

                int hitCount = Physics.RaycastNonAlloc(
                    castOrigin,
                    direction,
                    _hitBuffer,
                    maxDistance,
                    _occlusionMask,
                    QueryTriggerInteraction.Ignore);

                _castOccluders.Clear();

                for (int j = 0; j < hitCount; j++)
                {
                    var hitCollider = _hitBuffer[j].collider;
                    if (hitCollider == null) continue;
                    // The target's own collider never counts as an occluder.
                    if (hitCollider == targetCollider) continue;

                    var occludable = GetOccludable(hitCollider);
                    if (occludable == null) continue;

                    _castOccluders.Add(occludable);
                }

                foreach (var occludable in _castOccluders)
                {
                    if (_hitCounts.TryGetValue(occludable, out int existingHitCount))
                    {
                        _hitCounts[occludable] = existingHitCount + 1;
                    }
                    else
                    {
                        _hitCounts.Add(occludable, 1);
                    }
                }

                if (_debug)
                {
                    Debug.DrawLine(castOrigin, targetPoint, Color.yellow);
                }
            }

            // Convert hit counts to final occluders
            foreach (var pair in _hitCounts)
            {
                if (pair.Value >= _requiredHits)
                {
                    _currentOccluders.Add(pair.Key);
                }
            }
        }

        YuCaCameraOccludable GetOccludable(Collider collider)
        {
            // Cached per collider, since GetComponentInParent walks up the hierarchy.
            if (_colliderCache.TryGetValue(collider, out var occludable)) return occludable;

            var parentOccludable = collider.GetComponentInParent<YuCaCameraOccludable>();
            _colliderCache.Add(collider, parentOccludable);
            return parentOccludable;
        }

        /// <summary>
        /// Occludables that dropped out are restored first, then new ones are occluded, and finally
        /// the current set becomes the previous set. Destroyed occludables compare equal to null,
        /// so they are skipped and not carried over.
        /// </summary>
        void ApplyState()
        {
            // Restore objects no longer occluded
            foreach (var occludable in _previousOccluders)
            {
                if (occludable == null) continue;
                if (!_currentOccluders.Contains(occludable)) occludable.SetVisible();
            }

            // Apply occlusion
            foreach (var occludable in _currentOccluders)
            {
                if (occludable == null) continue;
                if (!_previousOccluders.Contains(occludable)) occludable.SetOccluded();
            }

            _previousOccluders.Clear();

            foreach (var occludable in _currentOccluders)
            {
                if (occludable == null) continue;
                _previousOccluders.Add(occludable);
            }
        }

        /// <summary>
        /// Restores everything and empties all per-pass state. _colliderCache is kept.
        /// </summary>
        void ClearOcclusion()
        {
            foreach (var occludable in _previousOccluders)
            {
                if (occludable == null) continue;
                occludable.SetVisible();
            }

            _currentOccluders.Clear();
            _previousOccluders.Clear();
            _castOccluders.Clear();
            _hitCounts.Clear();
        }

        void OnDisable()
        {
            // Ensures nothing stays hidden or faded while the system is off.
            ClearOcclusion();
        }
    }
}
