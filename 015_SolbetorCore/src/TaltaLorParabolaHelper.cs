using Sirenix.OdinInspector;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Solbetor.Core
{
    /// <summary>
    /// An arc is a straight lerp from start to end plus a vertical bump. The bump is zero at both
    /// ends and equals the height at the midpoint. Every walk below uses steps segments, so a steps
    /// value of zero or less gives length 0 and treats the path as clear.
    /// </summary>
    public static class TaltaLorParabolaHelper
    {
        /// <summary>
        /// 지정된 파라미터(t)에서 포물선 경로상의 위치를 계산합니다.
        /// </summary>
        /// <param name="start">시작 위치</param>
        /// <param name="end">도착 위치</param>
        /// <param name="height">포물선 최대 높이</param>
        /// <param name="t">0~1 사이의 파라미터</param>
        /// <returns>계산된 포물선상 좌표</returns>
        public static Vector3 GetParabolaPoint(Vector3 start, Vector3 end, float height, float t)
        {
            var position = Vector3.Lerp(start, end, t);
            // With height 2 and t 0.25, the arc is 4*2*0.25*0.75 = 1.5. The height is measured
            // above the straight line, not above the higher endpoint. A t outside 0 to 1 gives a
            // negative offset.
            var arc = 4f * height * t * (1f - t);
            position.y += arc;
            return position;
        }

        /// <summary>
        /// 포물선 전체 길이를 근사 계산합니다.
        /// 일정 step 수를 곱해 start ~ end 전 구간을 직선으로 이어붙여 길이를 구합니다.
        /// </summary>
        /// <param name="start">시작 위치</param>
        /// <param name="end">도착 위치</param>
        /// <param name="arcHeight">포물선 최대 높이</param>
        /// <param name="steps">계산에 사용할 구간(세기) 수</param>
        /// <returns>포물선 길이 (근사치)</returns>
        public static float CalculateParabolaLength(Vector3 start, Vector3 end, float arcHeight, int steps)
        {
            var length = 0f;
            var prevPoint = start;

            // Summing chords always gives a value at or below the true arc length, and the gap
            // shrinks as steps grows.
            for (var i = 1; i <= steps; i++)
            {
                var t = i / (float)steps;
                var currentPoint = GetParabolaPoint(start, end, arcHeight, t);
                length += Vector3.Distance(prevPoint, currentPoint);
                prevPoint = currentPoint;
            }

            return length;
        }

        /// <summary>
        /// 포물선 경로를 에디터 상에서 시각적으로 표시(Debug.DrawLine)합니다.
        /// </summary>
        /// <param name="start">시작 위치</param>
        /// <param name="end">도착 위치</param>
        /// <param name="arcHeight">포물선 최대 높이</param>
        /// <param name="steps">선을 보간 계산한 구간(세기) 수</param>
        /// <param name="debugColor">디버그 선 색상</param>
        public static void DrawParabolicPath(Vector3 start, Vector3 end, float arcHeight, int steps, Color debugColor)
        {
            var prevPosition = start;
            for (var i = 1; i <= steps; i++)
            {
                var t = i / (float)steps;
                var position = GetParabolaPoint(start, end, arcHeight, t);
                Debug.DrawLine(prevPosition, position, debugColor);
                prevPosition = position;
            }
        }

        /// <summary>
        /// 포물선 경로를 따라 Raycast를 수행해 장애물이 없는지 검사합니다.
        /// </summary>
        /// <param name="start">시작 위치</param>
        /// <param name="end">도착 위치</param>
        /// <param name="arcHeight">포물선 최대 높이</param>
        /// <param name="steps">체크할 구간(세기) 수</param>
        /// <param name="obstacleMask">장애물로 간주할 레이어 마스크</param>
        /// <param name="debug">true이면, 통과하는 선을 초록으로 디버그 표시</param>
        /// <returns>경로상에 장애물이 없으면 true, 있으면 false</returns>
        public static bool CheckParabolicPathByRayCast(
            Vector3 start,
            Vector3 end,
            float arcHeight,
            int steps,
            LayerMask obstacleMask,
            bool debug = true)
        {
            var prevPosition = start;

            for (var i = 1; i <= steps; i++)
            {
                var t = i / (float)steps;
                var position = GetParabolaPoint(start, end, arcHeight, t);

                var direction = position - prevPosition;
                var segmentLength = direction.magnitude;
                // This uses obstacleMask. Trigger hits follow the project's
                // Physics.queriesHitTriggers setting, since no QueryTriggerInteraction is passed.
                // A ray starting inside a collider does not report that collider.
                if (Physics.Raycast(prevPosition, direction.normalized, segmentLength, obstacleMask))
                {
                    return false;
                }

                if (debug == true)
                {
                    // Only cleared segments are drawn. A blocked segment returns before drawing
                    // anything.
                    Debug.DrawLine(prevPosition, position, Color.green, 0.1f);
                }

                prevPosition = position;
            }

            return true;
        }

        /// <summary>
        /// 포물선 경로를 따라 Raycast/SphereCast를 수행하여 충돌을 검사합니다.
        /// </summary>
        /// <param name="start">시작 위치</param>
        /// <param name="end">도착 위치</param>
        /// <param name="arcHeight">포물선 최대 높이</param>
        /// <param name="steps">체크할 구간(세기) 수</param>
        /// <param name="radius">SphereCast를 사용할 경우의 반경</param>
        /// <param name="useSphere">true이면 SphereCast, false이면 Raycast</param>
        /// <param name="checkCollider">감지되면 통과 처리할 Collider</param>
        /// <param name="excludeColliders">감지되면 통과 처리할 Collider 목록</param>
        /// <param name="debug">true이면 통과하면 초록, 막히면 빨강으로 디버그 표시</param>
        /// <returns>경로상에 장애물이 없으면 true, 있으면 false</returns>
        private static bool CheckParabolicPathInternal(
            Vector3 start,
            Vector3 end,
            float arcHeight,
            int steps,
            float radius,
            bool useSphere,
            Collider checkCollider,
            IReadOnlyCollection<Collider> excludeColliders,
            bool debug)
        {
            var prevPosition = start;

            // steps만큼 포물선 구간을 체크
            for (var i = 1; i <= steps; i++)
            {
                var t = i / (float)steps;
                var currentPosition = GetParabolaPoint(start, end, arcHeight, t);

                var direction = currentPosition - prevPosition;
                var segmentLength = direction.magnitude;
                // Segments shorter than 0.001 are not cast, for example when start equals end and
                // the height is 0.
                if (segmentLength > 0.001f) // 너무 짧은 구간은 무시
                {
                    bool hitSomething;
                    RaycastHit hit;

                    // This path takes no layer mask. It casts against Physics.DefaultRaycastLayers
                    // and ignores triggers.
                    if (useSphere == true)
                    {
                        // SphereCast
                        hitSomething = Physics.SphereCast(
                            prevPosition,
                            radius,
                            direction.normalized,
                            out hit,
                            segmentLength,
                            Physics.DefaultRaycastLayers,
                            QueryTriggerInteraction.Ignore
                        );
                    }
                    else
                    {
                        // Raycast
                        hitSomething = Physics.Raycast(
                            prevPosition,
                            direction.normalized,
                            out hit,
                            segmentLength,
                            Physics.DefaultRaycastLayers,
                            QueryTriggerInteraction.Ignore
                        );
                    }

                    if (hitSomething == true)
                    {
                        if (debug == true)
                        {
                            // The red line is drawn even for hits that are then accepted as
                            // checkCollider or excluded.
                            Debug.DrawLine(prevPosition, hit.point, Color.red, 0.1f);
                        }

                        var hitCollider = hit.collider;
                        // Only the nearest hit in each segment is examined. If it is checkCollider
                        // or excluded, the walk continues, so an obstacle behind it in the same
                        // segment goes unseen.
                        if (!(hitCollider == checkCollider || (excludeColliders != null && excludeColliders.Contains(hitCollider))))
                        {
                            return false;
                        }
                    }
                }
                if (debug == true)
                {
                    Debug.DrawLine(prevPosition, currentPosition, Color.green, 0.1f);
                }

                prevPosition = currentPosition;
            }

            // 최종 도달 지점에 점으로 표시(디버그)
            end.ExtDebugDrawAxisCross(Color.green, 0f, 0.5f, true);

            return true;
        }

        public static bool CheckParabolicPathByCollider(
            Vector3 start,
            Vector3 end,
            float arcHeight,
            int steps,
            Collider checkCollider,
            IReadOnlyCollection<Collider> excludeColliders = null,
            bool debug = false)
        {
            // With useSphere false, this radius is never used and a plain Raycast runs.
            const float sphereCastRadius = 0;
            return CheckParabolicPathInternal(start, end, arcHeight, steps, sphereCastRadius, false, checkCollider, excludeColliders, debug);
        }

        public static bool CheckParabolicPathByColliderSphere(
            Vector3 start,
            Vector3 end,
            float arcHeight,
            int steps,
            float radius,
            Collider checkCollider,
            IReadOnlyCollection<Collider> excludeColliders = null,
            bool debug = false)
        {
            const bool useSphere = true;
            return CheckParabolicPathInternal(start, end, arcHeight, steps, radius, useSphere, checkCollider, excludeColliders, debug);
        }

        private static bool CheckStraightPathInternal(
            Vector3 from,
            Vector3 to,
            float radius,
            bool useSphere,
            Collider checkCollider,
            IReadOnlyCollection<Collider> excludeColliders,
            bool debug)
        {
            // 시작점과 도착점 사이의 거리 계산
            var direction = to - from;
            var distance = direction.magnitude;

            // 거리가 너무 짧으면 장애물 없는 것으로 간주
            if (distance < 0.001f)
            {
                return true;
            }

            // Dividing by the magnitude already computed normalizes the direction without a second
            // square root.
            direction /= distance; // direction.normalized로 변환

            // Raycast 또는 SphereCast
            RaycastHit hit;
            // One cast covers the whole line, against Physics.DefaultRaycastLayers, with triggers
            // ignored.
            var hitSomething = useSphere
                ? Physics.SphereCast(
                    from,
                    radius,
                    direction,
                    out hit,
                    distance,
                    Physics.DefaultRaycastLayers,
                    QueryTriggerInteraction.Ignore
                )
                : Physics.Raycast(
                    from,
                    direction,
                    out hit,
                    distance,
                    Physics.DefaultRaycastLayers,
                    QueryTriggerInteraction.Ignore
                );

            if (hitSomething == true)
            {
                if (debug == true)
                {
                    Debug.DrawLine(from, hit.point, Color.red, 0.1f); // 충돌 지점까지 빨간색 선
                }

                var hitCollider = hit.collider;

                // Hitting checkCollider or an excluded collider ends the check as clear. Anything
                // behind that nearest hit is never tested.
                if ((hitCollider == checkCollider) ||
                    (excludeColliders != null && excludeColliders.Contains(hitCollider)))
                {
                    return true;
                }

                return false; // 장애물 충돌
            }

            if (debug == true)
            {
                Debug.DrawLine(from, to, Color.green, 0.1f); // 직선 경로 초록색 선
            }

            if (debug == true)
            {
                to.ExtDebugDrawAxisCross(Color.green, 0f, 0.5f, true); // 끝 지점에 십자 표시
            }

            return true; // 장애물 없이 끝까지 도달
        }

        /// <summary>
        /// 시작점(from)에서 도착점(to)까지의 직선 경로가 장애물 없이 도달 가능한지 체크합니다.
        /// </summary>
        public static bool CheckStraightPathByColliderSphere(
            Vector3 start,
            Vector3 end,
            float radius,
            Collider checkCollider,
            IReadOnlyCollection<Collider> excludeColliders = null,
            bool debug = false)
        {
            const bool useSphere = true;
            return CheckStraightPathInternal(start, end, radius, useSphere, checkCollider, excludeColliders, debug);
        }
    }
}
