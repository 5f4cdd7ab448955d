using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace Solbetor.Core
{
    /// <summary>
    /// Static NavMesh query helpers. When agentTypeId is null, every query uses NavMesh.AllAreas
    /// with no agent filter. Otherwise it uses a filter with that agent type and all areas.
    /// </summary>
    public static class TaltaLorNavMeshHelper
    {
        private const float SampleRadius = 1f; // NavMesh 검색 반경

        /// <summary>
        /// 지정한 위치에서 가장 가까운 NavMesh 포인트를 검색하여 반환합니다.
        /// maxDistance 이내에서 NavMesh 포인트를 찾을 수 없으면 원래 position을 newPosition에 설정하고 false를 반환합니다.
        /// </summary>
        /// <param name="position">검색 기준 위치</param>
        /// <param name="newPosition">찾은 NavMesh 포인트 (실패 시 원래 position)</param>
        /// <param name="agentTypeId">NavMesh 에이전트 타입 ID (null이면 전역 검색)</param>
        /// <param name="maxDistance">검색 최대 반경 (기본값 1f)</param>
        /// <param name="maxAttempts">시도 횟수 (기본값 20)</param>
        /// <returns>찾았으면 true, 못 찾았으면 false</returns>
        public static bool TryGetNearestNavMeshPoint(Vector3 position, out Vector3 newPosition, int? agentTypeId = null,
            float maxDistance = 1f, int maxAttempts = 20)
        {
            newPosition = position; // 기본값을 원래 위치로 설정

            // Zero or negative attempts become one, so the step division below never divides by
            // zero and at least one sample is taken.
            if (maxAttempts <= 0) maxAttempts = 1;
            NavMeshQueryFilter filter = default;
            var useFilter = agentTypeId != null;
            if (useFilter == true)
            {
                filter = new NavMeshQueryFilter
                {
                    agentTypeID = agentTypeId.Value, // 특정 Agent 타입 또는 전체(-1)
                    areaMask = NavMesh.AllAreas
                };
            }

            // maxDistance를 나누어 attempts 반경 간격 계산
            var step = maxDistance / maxAttempts;
            // The radius grows from step up to maxDistance. With maxDistance 1 and 20 attempts,
            // the radii are 0.05, 0.10, and so on up to 1.0.
            var currentRadius = step;
            for (var i = 0; i < maxAttempts; i++)
            {
                // 점진적으로 반경을 넓혀서 가장 가까운 NavMesh 포인트 찾기
                if (useFilter == true)
                {
                    if (NavMesh.SamplePosition(position, out var hit, currentRadius, filter))
                    {
                        newPosition = hit.position;
                        return true;
                    }
                }
                else if (NavMesh.SamplePosition(position, out var hit, currentRadius, NavMesh.AllAreas))
                {
                    newPosition = hit.position;
                    return true;
                }

                currentRadius += step;
            }

            // On failure, newPosition still holds the input position.
            return false;
        }

        /// <summary>
        /// NavMesh 내부 영역이 아니라, NavMesh 가장자리(비어 있는 영역 근처)에 있는지 확인한 후 가까운 점을 반환합니다.
        /// 이동 가능한 가장자리 지점을 찾고자 할 때 사용합니다.
        /// </summary>
        /// <param name="position">검색 기준 위치</param>
        /// <param name="newPosition">찾은 NavMesh 가장자리 포인트 (실패 시 원래 position)</param>
        /// <param name="agentTypeId">NavMesh 에이전트 타입 ID (null이면 전역 검색)</param>
        /// <param name="minDistance">시작 반경 (기본값 1f)</param>
        /// <param name="maxDistance">종료 반경 (기본값 5f)</param>
        /// <param name="maxAttempts">시도 횟수 (기본값 20)</param>
        /// <returns>찾았으면 true, 못 찾았으면 false</returns>
        public static bool TryGetClosestNavMeshEdgePoint(Vector3 position, out Vector3 newPosition,
            int? agentTypeId = null, float minDistance = 1f, float maxDistance = 5f, int maxAttempts = 20)
        {
            newPosition = position;

            if (maxAttempts <= 0) maxAttempts = 1;
            // A maxDistance below minDistance is raised to it, so step is never negative. With
            // equal values, every attempt samples the same radius.
            if (maxDistance < minDistance) maxDistance = minDistance;
            var useFilter = agentTypeId != null;
            NavMeshQueryFilter filter = default;
            if (useFilter == true)
            {
                filter = new NavMeshQueryFilter
                {
                    agentTypeID = agentTypeId.Value,
                    areaMask = NavMesh.AllAreas
                };
            }

            // maxDistance를 나누어 attempts 반경 간격 계산
            var step = (maxDistance - minDistance) / maxAttempts;
            // Unlike the nearest-point search, this starts at minDistance and never reaches
            // maxDistance. With 1 to 5 and 20 attempts, step is 0.2 and the radii are 1.0, 1.2,
            // and so on up to 4.8.
            var currentRadius = minDistance;
            for (var i = 0; i < maxAttempts; i++)
            {
                if (useFilter == true)
                {
                    if (NavMesh.SamplePosition(position, out var hit, currentRadius, filter) &&
                        NavMesh.FindClosestEdge(hit.position, out var edgeHit, filter))
                    {
                        newPosition = edgeHit.position;
                        return true;
                    }
                }
                else if (NavMesh.SamplePosition(position, out var hit, currentRadius, NavMesh.AllAreas) &&
                         NavMesh.FindClosestEdge(hit.position, out var edgeHit, NavMesh.AllAreas))
                {
                    newPosition = edgeHit.position;
                    return true;
                }

                currentRadius += step;
            }

            return false;
        }

        /// <summary>
        /// 주어진 위치가 NavMesh 위에 있는지(표면 또는 인접 반경) 체크합니다.
        /// </summary>
        /// <param name="position">검색 기준 위치</param>
        /// <param name="agentTypeId">NavMesh 에이전트 타입 ID (null이면 전역 검색)</param>
        /// <param name="maxDistance">검색 최대 반경 (기본값 1f)</param>
        /// <returns>NavMesh에 닿으면 true, 아니면 false</returns>
        public static bool IsPointOnNavMesh(Vector3 position, int? agentTypeId = null, float maxDistance = 1f)
        {
            // This takes a single sample. True means some NavMesh point lies within maxDistance,
            // not that position is exactly on the surface.
            if (agentTypeId != null)
            {
                var filter = new NavMeshQueryFilter
                {
                    agentTypeID = agentTypeId.Value,
                    areaMask = NavMesh.AllAreas
                };
                return NavMesh.SamplePosition(position, out _, maxDistance, filter);
            }

            return NavMesh.SamplePosition(position, out _, maxDistance, NavMesh.AllAreas);
        }

        /// <summary>
        /// NavMesh 상에서 경로를 계산합니다.
        /// from과 to 모두 NavMesh 포인트에서 시작 및 종료해야 경로가 계산될 수 있습니다.
        /// </summary>
        /// <param name="from">경로 시작 위치</param>
        /// <param name="to">경로 종료 위치</param>
        /// <param name="corners">경로 상의 코너(경유점) 배열 (실패 시 null)</param>
        /// <param name="agentTypeId">NavMesh 에이전트 타입 ID (null이면 전역 검색)</param>
        /// <param name="maxDistance">NavMesh 검색 최대 반경 (기본값 1f)</param>
        /// <returns>경로가 유효하면 true, 아니면 false</returns>
        public static bool TryCalculatePath(Vector3 from, Vector3 to, out Vector3[] corners,
            int? agentTypeId = null, float? maxDistance = null)
        {
            corners = null;

            // 임시 경로 객체
            var resultPath = new NavMeshPath();

            bool isPathValid;
            if (agentTypeId != null)
            {
                var filter = new NavMeshQueryFilter
                {
                    agentTypeID = agentTypeId.Value,
                    areaMask = NavMesh.AllAreas
                };
                // Both ends are snapped to the nearest NavMesh point within maxDistance, or within
                // SampleRadius when maxDistance is null. If either end fails, this returns false
                // and corners stays null.
                if (NavMesh.SamplePosition(from, out var fromHit, maxDistance ?? SampleRadius, filter) == false) return false;
                if (NavMesh.SamplePosition(to, out var toHit, maxDistance ?? SampleRadius, filter) == false) return false;
                isPathValid = NavMesh.CalculatePath(fromHit.position, toHit.position, filter, resultPath);
            }
            else
            {
                if (NavMesh.SamplePosition(from, out var fromHit, maxDistance ?? SampleRadius, NavMesh.AllAreas) == false) return false;
                if (NavMesh.SamplePosition(to, out var toHit, maxDistance ?? SampleRadius, NavMesh.AllAreas) == false) return false;
                isPathValid = NavMesh.CalculatePath(fromHit.position, toHit.position, NavMesh.AllAreas, resultPath);
            }

            if (isPathValid == false) return false;
            // CalculatePath can succeed with a partial path; only a complete path is accepted.
            if (resultPath.status != NavMeshPathStatus.PathComplete) return false;

            corners = resultPath.corners;
            return true;
        }

        /// <summary>
        /// NavMesh 경로 계산에 성공 했을때, List에 추가해 줍니다.
        /// </summary>
        public static bool CalculatePathFromToList(Vector3 from, Vector3 to, List<Vector3> points, 
            int? agentTypeId = null)
        {
            // No maxDistance is passed, so both ends snap within SampleRadius. points must not be
            // null. Corners are appended after any existing entries, and points is untouched on
            // failure.
            if (TryCalculatePath(from, to, out var corners, agentTypeId) == true)
            {
                points.AddRange(corners.ToList());
                return true;
            }
            return false;
        }

        /// <summary>
        /// 최소 및 최대 반경 사이에서 랜덤 위치를 얻어 NavMesh 위의 가장 가까운 지점을 찾은 뒤 반환합니다.
        /// </summary>
        /// <param name="center">
        /// 중심 위치. 이 지점을 기준으로 [minRadius, maxRadius] 범위 내에서 랜덤 위치를 선택합니다.
        /// </param>
        /// <param name="minRadius">
        /// 랜덤 위치 선정 시 최소 반경입니다.
        /// </param>
        /// <param name="maxRadius">
        /// 랜덤 위치 선정 시 최대 반경입니다.
        /// </param>
        /// <param name="agentTypeId">
        /// 특정 NavMeshAgent 타입(ID)을 한정하려 한다면 해당 ID를 지정합니다.
        /// null이면 전체 NavMesh를 대상으로 합니다.
        /// </param>
        /// <param name="maxAttempts">
        /// NavMesh 위치를 찾기 위한 최대 시도 횟수입니다.
        /// </param>
        /// <returns>
        /// 무작위로 선정된 위치 중 NavMesh 위에 있는 지점의 좌표.
        /// 만약 시도 횟수 내에 NavMesh 지점을 찾지 못하면 center를 반환합니다.
        /// </returns>
        public static Vector3 GetRandomPointOnNavMesh(Vector3 center, float minRadius, float maxRadius, int? agentTypeId = null, int maxAttempts = 20)
        {
            // If maxAttempts is zero or less, the loop is skipped and only the fallback below
            // runs.
            for (var i = 0; i < maxAttempts; i++)
            {
                // 원형 범위에서 무작위 방향, 무작위 거리 생성
                var randDir = Random.insideUnitCircle.normalized;
                // The direction lies on the XZ plane and center's y is kept. Each candidate is
                // between minRadius and maxRadius from center horizontally.
                var randDist = Random.Range(minRadius, maxRadius);

                // 무작위 점 계산
                var randomPos = center + new Vector3(randDir.x, 0f, randDir.y) * randDist;

                // 무작위 점에서 NavMesh 찾기
                if (agentTypeId != null)
                {
                    var filter = new NavMeshQueryFilter
                    {
                        agentTypeID = agentTypeId.Value,
                        areaMask = NavMesh.AllAreas
                    };
                    // The candidate snaps within SampleRadius, so the returned point can land up
                    // to 1 unit inside minRadius or beyond maxRadius.
                    if (NavMesh.SamplePosition(randomPos, out var hit, SampleRadius, filter))
                        return hit.position;
                }
                else if (NavMesh.SamplePosition(randomPos, out var hit, SampleRadius, NavMesh.AllAreas))
                {
                    return hit.position;
                }
            }

            // 실패 시 center 근처 NavMesh를 한번 더 시도
            if (agentTypeId != null)
            {
                var filter2 = new NavMeshQueryFilter
                {
                    agentTypeID = agentTypeId.Value,
                    areaMask = NavMesh.AllAreas
                };
                // The fallback searches the whole maxRadius around center, so its result can be
                // closer than minRadius.
                if (NavMesh.SamplePosition(center, out var centerHit, maxRadius, filter2))
                    return centerHit.position;
            }
            else if (NavMesh.SamplePosition(center, out var centerHit, maxRadius, NavMesh.AllAreas))
            {
                return centerHit.position;
            }

            // center is returned unchanged, so callers cannot tell from the result alone whether
            // it is on the NavMesh.
            return center;
        }
    }
}
