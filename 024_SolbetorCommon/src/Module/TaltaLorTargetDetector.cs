/*
 * The detector registers itself with TaltaLorTargetSystem while enabled. TryDetect builds a search
 * area from the current transform and hands it to TryFindTarget together with the filter flags,
 * FindTargetCondition and a line-of-sight predicate. The result becomes CurrentTarget only through
 * DetectWithInvoke, which also raises OnTarget. The sensor flag only gates gizmo drawing.
 */
using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    /// <summary>
    /// Finds targets in a view cone through TaltaLorTargetSystem, filters them by alive, locked, custom
    /// condition and line of sight, and draws the cone as gizmos.
    /// </summary>
    public sealed class TaltaLorTargetDetector : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// Serves both as the search radius given to TryFindTarget and as the radius of the area
        /// and the gizmo cone.
        /// </summary>
        public float viewRadius = 10f;
        
        /// <summary>
        /// Full cone angle; the gizmo spreads half of it to each side of forward.
        /// </summary>
        [Range(0, 360)] public float viewAngle = 30f;
        
        public float viewHeight = 2f;
        
        public float viewForwardOffset = 1f;

        public float viewHeightOffset = 0.4f;
        
        public float lineOfSightRadius = 0.25f;
        public Vector3 lineOfSightOffset = Vector3.up;
        
        public bool onlyIsAlive = true;
        public bool onlyIsNotLocked = false;
        
        // Debug only
        private bool _detectorSensorActive;
        private float _targetCheckTimer;
        
        public event Action<ITaltaLorTarget> OnTarget;
        
        /// <summary>
        /// Set to this object's transform in Awake; CurrentTransform falls back to that transform
        /// when this is unset or destroyed.
        /// </summary>
        public Transform OwnerTransform { get; set; }
        
        public ITaltaLorTarget CurrentTarget { get; set; }
        
        public bool SensorEnabled => _detectorSensorActive;
        
        public void SensorEnable() => SetDetectorSensorEnabled(true);
        public void SensorDisable() => SetDetectorSensorEnabled(false);
        
        public IPredicate<ITaltaLorTarget> FindTargetCondition { get; set; }

        void Awake()
        {
            OwnerTransform = transform;
            _targetSystem = TaltaLorTargetSystem.Instance;
        }

        public Transform CurrentTransform
        {
            get
            {
                if (!OwnerTransform)
                    return transform;
                
                return OwnerTransform;
            }
        }

        /// <summary>
        /// With the defaults, fromPos sits 0.2 below the transform and the area height is 2 + 0.4 =
        /// 2.4.
        /// </summary>
        public TaltaLorTargetSearchArea GetTargetSearchArea(out Vector3 fromPos)
        {
            fromPos = CurrentTransform.position + Vector3.down * (viewHeightOffset * 0.5f);

            return new TaltaLorTargetSearchArea
            (
                fromPos,
                CurrentTransform.forward,
                viewRadius,
                viewAngle,
                viewHeight + viewHeightOffset,
                viewForwardOffset
            );
        }

        void SetDetectorSensorEnabled(bool value)
        {
            _detectorSensorActive = value;
        }

        /// <summary>
        /// OnTarget is raised even when nothing was found, with null.
        /// </summary>
        public void DetectWithInvoke()
        {
            CurrentTarget = TryDetect();
            OnTarget?.Invoke(CurrentTarget);
        }

        TaltaLorTargetSystem _targetSystem;
        
        public ITaltaLorTarget TryDetect()
        {
            // Returns null when TryFindTarget reports no match.
            var area = GetTargetSearchArea(out var fromPos);
            
            if (_targetSystem.TryFindTarget(
                    fromPos,
                    viewRadius,
                    area,
                    out var target,
                    onlyIsNotLocked,
                    onlyIsAlive,
                    FindTargetCondition,
                    new InlinePredicate<ITaltaLorTarget>((t) => HasLineOfSight(t.Transform.position, t.Transform))
                ))
            {
                return target;
            }
            return null;
        }

        /// <summary>
        /// Same search as TryDetect but always passes false for the lock filter, so locked targets
        /// can be returned.
        /// </summary>
        public ITaltaLorTarget TryDetectOnlyIsAlive()
        {
            var area = GetTargetSearchArea(out var fromPos);
            
            if (_targetSystem.TryFindTarget(
                    fromPos,
                    viewRadius,
                    area,
                    out var target,
                    false,
                    onlyIsAlive,
                    FindTargetCondition,
                    new InlinePredicate<ITaltaLorTarget>((t) => HasLineOfSight(t.Transform.position, t.Transform))
                ))
            {
                return target;
            }

            return null;
        }

        public bool HasLineOfSight(Vector3 to) => HasLineOfSight(to, null);

        /// <summary>
        /// Distance is measured horizontally from the base position, while the cast starts at the
        /// eye offset; e.g. a target 3 up and 4 ahead gives a 4-unit cast.
        /// </summary>
        private bool HasLineOfSight(Vector3 to, Transform target)
        {
            var from = CurrentTransform.position;
            var eyePos = from + lineOfSightOffset;
            var direction = to - from;
            direction.y = 0f;

            var distance = direction.magnitude;

            // A target on the same vertical line counts as visible without casting.
            if (distance <= 0.001f)
                return true;
            
            // Ignore Raycast layer를 무시, trigger 무시
            var mask = Physics.DefaultRaycastLayers;
            
            if (Physics.SphereCast(
                    eyePos, 
                    lineOfSightRadius,
                    direction,
                    out var hit,
                    distance,
                    mask,
                    QueryTriggerInteraction.Ignore))
            {
                var hitTransform = hit.transform;
                // Anything hit that does not belong to the target blocks the view. Without a known
                // target, anything whose pivot is not exactly at the target position blocks it.
                if (hitTransform != null && !(target != null
                        ? hit.collider.transform.IsChildOf(target)
                        : hitTransform.position == to))
                    return false;
            }
            
            return true;
        }
        
        void OnDrawGizmos()
        {
            // Gizmos appear only while SensorEnable has been called.
            if (!SensorEnabled) return;
            
            Gizmos.color = new Color(0, 1, 0, 0.2f);

            var transform = CurrentTransform;

            Vector3 forward = transform.forward;
            float half = viewAngle * 0.5f;

            
            var bOff = new Vector3(0, -1 * viewHeightOffset / 2, 0);
            // viewForwardOffset 방향으로 시작
            var origin = transform.position + forward * viewForwardOffset + bOff;
            // 부채꼴 윗면
            var top = origin;

            // Here top is the lower face at origin and bottom is raised by viewHeight +
            // viewHeightOffset; DrawViewFrustum gets them in that order.
            Vector3 bottom = top + Vector3.up * viewHeight + Vector3.up*viewHeightOffset;
            
            DrawViewFrustum(top, bottom, forward, half, viewRadius);
            
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, origin);
            
            // 바라보는 방향 스피어
            Gizmos.DrawSphere(origin, 0.05f);
        }
        
        void DrawViewFrustum(
            Vector3 bottom,
            Vector3 top,
            Vector3 forward,
            float halfAngle,
            float radius,
            int segments = 24)
        {
            // E.g. a 30 degree view with 24 segments steps 1.25 degrees.
            float step = (halfAngle * 2) / segments;

            Vector3 prevBottom = Vector3.zero;
            Vector3 prevTop = Vector3.zero;

            // Runs segments + 1 points so both edges are included; lines start from the second
            // point.
            for (int i = 0; i <= segments; i++)
            {
                float angle = -halfAngle + step * i;
                var rot = Quaternion.Euler(0, angle, 0);
                var dir = rot * forward;

                var p0 = bottom + dir * radius;
                var p1 = top + dir * radius;

                if (i > 0)
                {
                    // 둘레
                    Gizmos.DrawLine(prevBottom, p0);
                    Gizmos.DrawLine(prevTop, p1);
                    // 세로 외곽선
                    Gizmos.DrawLine(prevBottom, prevTop);
                }

                prevBottom = p0;
                prevTop = p1;
            }

            // 시야각 경계선
            var axis = forward; // 시야각 분할선
            var left = Quaternion.Euler(0, -halfAngle, 0) * axis;
            var right = Quaternion.Euler(0, halfAngle, 0) * axis;

            // 수평(윗면/아랫면)
            Gizmos.DrawLine(bottom, bottom + left * radius);
            Gizmos.DrawLine(bottom, bottom + right * radius);
            Gizmos.DrawLine(top, top + left * radius);
            Gizmos.DrawLine(top, top + right * radius);

            // 수직
            Gizmos.DrawLine(bottom, top);
        }
        
        /// <summary>
        /// Relies on Awake having cached the target system, which Unity runs before OnEnable.
        /// </summary>
        void OnEnable() => _targetSystem.Enable(this);

        void OnDisable() => _targetSystem.Disable(this);
    }
}
