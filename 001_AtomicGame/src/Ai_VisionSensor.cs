/*
 * Vision sensing for AI. A serializable controller holds the view shape (radius, full view angle
 * in degrees, height band with an offset) plus target and obstacle masks. It forwards these to
 * static extension methods that test either one collider or all colliders in range. A point counts
 * as seen when it lies in the height band in the sensor's local space, within the flat radius and
 * within half the view angle of the forward vector, with no obstacle on the horizontal ray to it.
 * A MonoBehaviour wires a controller to its transform and draws a debug line each frame while a
 * chosen collider is seen.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using JetBrains.Annotations;
using UnityEngine;

namespace Atomic.Game {
    [Serializable]
    public class Ai_VisionSensorController {
        [SerializeField]
        private float _radius = 10f;
        [SerializeField]
        private float _angle = 90f;
        [SerializeField]
        private float _height = 2f;
        [SerializeField]
        private float _heightOffset = 0.2f;
        /// <summary>
        /// A mask of 0 selects no layers, so the overlap finds nothing until a target mask is set.
        /// </summary>
        [SerializeField]
        private LayerMask _targetMask = 0;
        /// <summary>
        /// Mask value 1 selects only layer 0, the Default layer.
        /// </summary>
        [SerializeField]
        private LayerMask _obstacleMask = 1;
        public bool ShowGizmos { get; set; } = true;

        // 상태/데이터
        private Transform _transform;
        /// <summary>
        /// Caps the overlap query at 32 colliders; any beyond that are not seen.
        /// </summary>
        private readonly Collider[] _buffer = new Collider[32];
        /// <summary>
        /// Reused by every OverlapTargets overload, so each call replaces the previous results.
        /// </summary>
        private readonly List<Transform> _targets = new();

        public IReadOnlyList<Transform> Targets => _targets;

        /// <summary>
        /// Must run before any query, since every method reads this transform; the MonoBehaviour
        /// calls it from Awake.
        /// </summary>
        public void Initialize(Transform transform) {
            _transform = transform;
        }

        /// <summary>
        /// 기즈모 드로우 (코드 상에 로직 분리)
        /// </summary>
        public void DrawGizmos() {
            if (!ShowGizmos) return;
            _transform.Ai_DrawTruncatedCylindricalSectorGizmos(
                _radius
                , _angle
                , _height
            );
        }

        public bool CheckVisionVolumeByCollider(Collider coll) {
            return _transform.Ai_CheckVisionVolumeByCollider(
                coll
                , _radius
                , _angle
                , _height
                , _heightOffset
                , _obstacleMask
            );
        }

        public bool OverlapTargets() {
            return _transform.Ai_OverlapTargets(
                _radius
                , _angle
                , _height
                , _heightOffset
                , _targetMask
                , _obstacleMask
                , _buffer
                , _targets
            ) > 0;
        }
        
        /// <summary>
        /// Same test as the parameterless overload, with the radius overridden for this call only.
        /// </summary>
        public bool OverlapTargets(float radius) {
            return _transform.Ai_OverlapTargets(
                radius
                , _angle
                , _height
                , _heightOffset
                , _targetMask
                , _obstacleMask
                , _buffer
                , _targets
            ) > 0;
        }
        
        /// <summary>
        /// Transforms for which the condition returns false are skipped before the geometric tests.
        /// </summary>
        public bool OverlapTargets(float radius, IFunction<Transform, bool> condition) {
            return _transform.Ai_OverlapTargets(
                       radius
                       , _angle
                       , _height
                       , _heightOffset
                       , _targetMask
                       , _obstacleMask
                       , _buffer
                       , _targets
                       , condition
                   ) > 0;
        }
    }

    public class Ai_VisionSensorMono : MonoBehaviour {
        [SerializeField]
        private Ai_VisionSensorController _controller;
        [SerializeField]
        private Collider _collider;

        private void Awake() {
            _controller.Initialize(transform);
        }

        private void OnDrawGizmos() {
            _controller.DrawGizmos();
        }

        /// <summary>
        /// Runs the single-collider test every frame and draws a green line only in frames where it
        /// passes.
        /// </summary>
        private void Update() {
            if (_controller.CheckVisionVolumeByCollider(_collider)) {
                Debug.DrawLine(transform.position, _collider.transform.position, Color.green);
            }
        }
    }

    public static class Ai_VisionSensorUseCase {
        /// <summary>
        /// Trigger colliders are ignored by both the overlap and the obstacle raycasts.
        /// </summary>
        private const QueryTriggerInteraction TriggerInteraction = QueryTriggerInteraction.Ignore;


        public static void Ai_DrawTruncatedCylindricalSectorGizmos(
            this Transform transform
            , float viewRadius
            , float viewAngle
            , float viewHeight
        ) {}


        /// <summary>
        /// Shared by all sensors and keyed by the exact view angle; one entry is added per distinct
        /// angle.
        /// </summary>
        private static readonly Dictionary<float, float> _cosCache = new();

        private static float GetCosHalf(float viewAngle) {
            if (_cosCache.TryGetValue(viewAngle, out var cos)) return cos;
            // A 90 degree view caches cos 45 degrees, about 0.7071.
            cos = Mathf.Cos(viewAngle * 0.5f * Mathf.Deg2Rad);
            _cosCache[viewAngle] = cos;
            return cos;
        }

        public static bool Ai_CheckVisionVolumeByCollider(
            this Transform from
            , Collider target
            , float viewRadius
            , float viewAngle
            , float viewHeight
            , float viewHeightOffset
            , LayerMask obstacleMask
        ) {
            var transform = from;
            var origin = transform.position;
            var forward = transform.forward;
            
            // 1. 타겟 오브젝트의 AABB(Axis-Aligned Bounding Box) 꼭짓점 8개를 추출
            var bounds = target.bounds;
            var center = bounds.center;
            var ext = bounds.extents;
            
            // Uses the world-space bounding box, which can be larger than the collider, so its
            // corners may lie outside the collider.
            var corners = new Vector3[] {
                center + new Vector3( ext.x, -ext.y,  ext.z),
                center + new Vector3( ext.x, -ext.y, -ext.z),
                center + new Vector3(-ext.x, -ext.y,  ext.z),
                center + new Vector3(-ext.x, -ext.y, -ext.z),
                center + new Vector3( ext.x,  ext.y,  ext.z),
                center + new Vector3( ext.x,  ext.y, -ext.z),
                center + new Vector3(-ext.x,  ext.y,  ext.z),
                center + new Vector3(-ext.x,  ext.y, -ext.z),
            };

            var viewRadiusSq = viewRadius * viewRadius;
            var cosHalf = GetCosHalf(viewAngle);

            // 꼭짓점 중 하나라도 시야에 들어오거나 가림막 뒤에서 보일 경우 확인
            // 2. 꼭짓점 8개 각각에 대해 시야 판정(하나라도 만족하면 감지)
            foreach (var p in corners) {
                // 2-1. 스캐너 기준 로컬 Y 높이 체크 (원기둥 Cylinder 판정)
                var localP = from.InverseTransformPoint(p);
                
                // With height 2 and offset 0.2, a corner passes when its local y lies from -0.2 to
                // 2.2; because this is local space, the sensor's scale and tilt apply.
                if (localP.y < -viewHeightOffset || localP.y > viewHeight + viewHeightOffset)
                    continue;
                
                // 2-2. XZ 평면 평탄화된 거리 및 방향 계산
                var dir = (p - origin);
                // Distance and angle use the flat world-space offset from the sensor position.
                dir.y = 0f;
                var distSq = dir.sqrMagnitude;
                
                if (distSq > viewRadiusSq) continue;
                
                // 2-3. 캐싱된 컷오프 각도와 비교하여 부채꼴 시야각(Sector) 판정
                var dist = Mathf.Sqrt(distSq);
                var invDist = 1f / dist;
                var finalDir = dir * invDist;
                // The obstacle ray starts at the sensor position and runs horizontally for the
                // flat distance, so it tests at the sensor's height, not the corner's. The first
                // corner passing both checks returns true.
                if (
                    Vector3.Dot(forward, finalDir) >= cosHalf
                    && !Physics.Raycast(
                        origin
                        , finalDir
                        , dist
                        , obstacleMask
                        , TriggerInteraction
                    )
                ) {
                    // 판정
                    return true; 
                }
            }
            return false;
        }

        public static int Ai_OverlapTargets(
            this Transform from
            , float viewRadius
            , float viewAngle
            , float viewHeight
            , float viewHeightOffset
            , LayerMask layerMask
            , LayerMask obstacleMask
            , Collider[] buffer
            , List<Transform> targets
            , [CanBeNull]IFunction<Transform, bool> condition = null
        ) {
            // Cleared first so the list and the returned count cover only this call.
            targets.Clear();

            var transform = from;
            var origin = transform.position;
            var forward = transform.forward;
            var viewRadiusSq = viewRadius * viewRadius;
            var cosHalf = GetCosHalf(viewAngle);

            // The sphere finds colliders whose volume reaches into it; the later checks use each
            // collider's transform position instead.
            var count = Physics.OverlapSphereNonAlloc(
                origin
                , viewRadius
                , buffer
                , layerMask
                , TriggerInteraction
            );
            for (var i = 0; i < count; i++) {
                var col = buffer[i];
                var t = col.transform;

                // Skips a collider on the sensor's own transform.
                if (t == from) continue;
                // A null condition compares as null, not false, so every transform passes.
                if(condition?.Invoke(t) == false) continue;
                // 원기둥 높이 판정
                var localPos = from.InverseTransformPoint(t.position);
                if (localPos.y < -(viewHeightOffset) || localPos.y > viewHeight + viewHeightOffset)
                    continue;

                // XZ 평면 거리
                var dir = t.position - origin;
                dir.y = 0f;
                var distSq = dir.sqrMagnitude;
                
                // Pivots outside the flat radius are rejected even if their collider touched the
                // sphere.
                if (distSq > viewRadiusSq) continue;

                // 전방 시야각 판정
                var dist = Mathf.Sqrt(distSq);
                var invDist = 1f / dist;
                var finalDir = dir * invDist;
                // Example: with a 90 degree view, a target 50 degrees off forward has dot about
                // 0.643, below 0.7071, and is skipped.
                if (Vector3.Dot(forward, finalDir) < cosHalf) continue;

                // 장애물 체크
                if (!Physics.Raycast(origin, finalDir, dist, obstacleMask, TriggerInteraction)) {
                    // Only targets with no obstacle hit along the horizontal ray are added.
                    targets.Add(t);
                }
            }
            return targets.Count;
        }
    }
}
