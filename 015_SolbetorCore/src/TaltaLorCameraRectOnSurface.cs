/*
 * Projects the main camera's four viewport corners onto the ground and exposes the resulting
 * quadrilateral. In Surface mode each corner ray is intersected with the plane through the
 * assigned transform's position and up axis. In RayCast mode, physics raycasts against the chosen
 * layers supply the points, and a downward ray from the centroid supplies the normal. UpdateRect
 * runs every LateUpdate and can also be called directly; IsValid records whether all four corners
 * and the normal were found. Contains, ClampPosition and TryGetClosestPoint return pass-through
 * results while IsValid is false. Inside tests are done in 2D, on the surface's local x/z or on
 * world x/z.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorCameraRectOnSurface : TaltaLorSingleton<TaltaLorCameraRectOnSurface>
    {
        private const int CornerCount = 4;
        private const int BottomLeftIndex = 0;
        private const int BottomRightIndex = 1;
        private const int TopRightIndex = 2;
        private const int TopLeftIndex = 3;

        public enum SurfaceMode
        {
            Surface,
            RayCast,
        }

        [SerializeField] private SurfaceMode _surfaceMode;

        [Header("Surface")]
        [SerializeField] private Transform _surface;

        [Header("RayCast")]
        [SerializeField] private LayerMask _surfaceLayer = 1;
        [SerializeField] private float _rayDistance = 1000f;

        [Header("Debug")]
        [SerializeField] private bool _drawGizmos = true;
        [SerializeField] private float _gizmoPointRadius = 0.15f;

        /// <summary>
        /// The order bottom-left, bottom-right, top-right, top-left walks the perimeter, so corners
        /// i and (i + 1) % 4 always form an edge.
        /// </summary>
        private readonly Vector3[] _corners = new Vector3[CornerCount];
        private Camera _camera;
        /// <summary>
        /// Stays world up until a normal is first found, and keeps its last value when a lookup
        /// fails.
        /// </summary>
        private Vector3 _surfaceNormal = Vector3.up;
        /// <summary>
        /// Exposes the internal array itself, so holders see every later update rather than a
        /// snapshot.
        /// </summary>
        public IReadOnlyList<Vector3> Corners => _corners;

        public bool IsValid { get; private set; }

        public Vector3 BottomLeft => _corners[BottomLeftIndex];
        public Vector3 BottomRight => _corners[BottomRightIndex];
        public Vector3 TopRight => _corners[TopRightIndex];
        public Vector3 TopLeft => _corners[TopLeftIndex];
        public Vector3 SurfaceNormal => _surfaceNormal;

        protected override void AwakeOnce()
        {
            base.AwakeOnce();
            _camera = Camera.main;
        }

        private void LateUpdate()
        {
            UpdateRect();
        }

        public bool UpdateRect()
        {
            // Camera.main is queried again while null, so a camera that appears after Awake is
            // picked up.
            if (_camera == null) { _camera = Camera.main; }

            if (_camera == null)
            {
                IsValid = false;
                return false;
            }

            if (_surfaceMode == SurfaceMode.Surface && _surface == null)
            {
                IsValid = false;
                return false;
            }

            // Viewport (0,0) is the bottom-left and (1,1) the top-right of the screen. Evaluation
            // stops at the first failure: the failed corner is written as default and later
            // corners keep last frame's values, so only IsValid says whether the array is usable.
            if
            (
                    !TryGetSurfacePoint(0f, 0f, out _corners[BottomLeftIndex])
                ||  !TryGetSurfacePoint(1f, 0f, out _corners[BottomRightIndex])
                ||  !TryGetSurfacePoint(1f, 1f, out _corners[TopRightIndex])
                ||  !TryGetSurfacePoint(0f, 1f, out _corners[TopLeftIndex])
            )
            {
                IsValid = false;
                return false;
            }

            if (!TryGetSurfaceNormal())
            {
                IsValid = false;
                return false;
            }

            IsValid = true;
            return true;
        }

        private bool TryGetSurfaceNormal()
        {
            if (_surfaceMode == SurfaceMode.Surface)
            {
                _surfaceNormal = _surface.up;
                return true;
            }

            Vector3 center = (_corners[BottomLeftIndex] + _corners[BottomRightIndex] + _corners[TopRightIndex] + _corners[TopLeftIndex]) * 0.25f;
            // The ray starts 0.1 above the centroid and goes straight down in world space, not
            // along a camera ray, so it still hits a surface the centroid lies exactly on.
            if (Physics.Raycast(new Ray(center + Vector3.up * 0.1f, Vector3.down), out RaycastHit hit, _rayDistance, _surfaceLayer, QueryTriggerInteraction.Ignore))
            {
                _surfaceNormal = hit.normal;
                return true;
            }

            return false;
        }

        private bool TryGetSurfacePoint(float viewportX, float viewportY, out Vector3 point)
        {
            Ray ray = _camera.ViewportPointToRay(new Vector3(viewportX, viewportY, 0f));

            // Any enum value not listed falls back to raycasting.
            return _surfaceMode switch
            {
                SurfaceMode.Surface => TryGetSurfacePoint(ray, out point),
                SurfaceMode.RayCast => TryGetRaycastPoint(ray, out point),
                _ => TryGetRaycastPoint(ray, out point),
            };
        }

        private bool TryGetSurfacePoint(Ray ray, out Vector3 point)
        {
            Plane plane = new Plane(_surface.up, _surface.position);

            // Plane.Raycast returns false for rays parallel to the plane or pointing away from it.
            // The range check also drops hits farther than _rayDistance.
            if (plane.Raycast(ray, out float enter) && enter >= 0f && enter <= _rayDistance)
            {
                point = ray.GetPoint(enter);
                return true;
            }

            point = default;
            return false;
        }

        private bool TryGetRaycastPoint(Ray ray, out Vector3 point)
        {
            if (Physics.Raycast(ray, out RaycastHit hit, _rayDistance, _surfaceLayer, QueryTriggerInteraction.Ignore))
            {
                point = hit.point;
                return true;
            }

            point = default;
            return false;
        }

        /// <summary>
        /// Points within 0.01 units of an edge count as inside even when the crossing test excludes
        /// them.
        /// </summary>
        public bool Contains(Vector3 worldPosition)
        {
            if (!IsValid) { return false; }
            if (IsInsidePolygon(worldPosition)) { return true; }
            return IsOnBoundary(worldPosition);
        }

        /// <summary>
        /// Inside points are returned unchanged; outside points are moved to the nearest point on
        /// the perimeter. Because the inside test ignores height, a point far above the rect is
        /// still returned as is.
        /// </summary>
        public Vector3 ClampPosition(Vector3 worldPosition)
        {
            if (!IsValid) { return worldPosition; }
            if (IsInsidePolygon(worldPosition)) { return worldPosition; }
            return GetClosestPointOnRect(worldPosition);
        }

        /// <summary>
        /// Unlike ClampPosition, this always snaps to the perimeter, even for points inside the
        /// rect.
        /// </summary>
        public bool TryGetClosestPoint(Vector3 worldPosition, out Vector3 closestPoint)
        {
            if (!IsValid)
            {
                closestPoint = worldPosition;
                return false;
            }

            closestPoint = GetClosestPointOnRect(worldPosition);
            return true;
        }

        /// <summary>
        /// Even-odd rule: a ray is cast from the point toward +x and the edges it crosses are
        /// counted, with an odd count meaning inside. Example: square 0..10, point (5,5): only the
        /// edge at x = 10 is crossed, giving a count of 1, so the point is inside.
        /// </summary>
        private bool IsInsidePolygon(Vector3 worldPosition)
        {
            if (!TryGetSurfaceCoordinates(worldPosition, out Vector2 p)) { return false; }

            int intersectionCount = 0;
            for (int i = 0; i < CornerCount; i++)
            {
                if (!TryGetSurfaceCoordinates(_corners[i], out Vector2 a) || !TryGetSurfaceCoordinates(_corners[(i + 1) % CornerCount], out Vector2 b)) { return false; }
                if (RayIntersectsEdge(p, a, b)) { intersectionCount++; }
            }

            return (intersectionCount & 1) == 1;
        }

        private bool IsOnBoundary(Vector3 worldPosition)
        {
            Vector3 closestPoint = GetClosestPointOnRect(worldPosition);
            return (worldPosition - closestPoint).sqrMagnitude <= 0.0001f;
        }

        /// <summary>
        /// In RayCast mode world y is dropped, so positions are compared as seen from directly
        /// above.
        /// </summary>
        private bool TryGetSurfaceCoordinates(Vector3 worldPosition, out Vector2 coordinates)
        {
            if (_surfaceMode == SurfaceMode.Surface)
            {
                Vector3 local = _surface.InverseTransformPoint(worldPosition);
                coordinates = new Vector2(local.x, local.z);
                return true;
            }

            coordinates = new Vector2(worldPosition.x, worldPosition.z);
            return true;
        }

        private static bool RayIntersectsEdge(Vector2 point, Vector2 a, Vector2 b)
        {
            // An edge counts only when exactly one endpoint is strictly above point.y. This way a
            // ray through a shared vertex is counted once, horizontal edges are skipped, and the
            // division below never has a zero denominator.
            if ((a.y > point.y) == (b.y > point.y)) { return false; }

            // Example: a = (10,0), b = (10,10), point (5,5) gives x = 10 + 0.5 * 0 = 10, and 5 <
            // 10, so this edge counts.
            float xIntersection = a.x + (point.y - a.y) / (b.y - a.y) * (b.x - a.x);
            return point.x < xIntersection;
        }

        /// <summary>
        /// Measures all four edges in full 3D and keeps the nearest; on a tie the earlier edge
        /// wins.
        /// </summary>
        private Vector3 GetClosestPointOnRect(Vector3 worldPosition)
        {
            Vector3 closestPoint = default;
            float closestDistanceSqr = float.MaxValue;

            for (int i = 0; i < CornerCount; i++)
            {
                Vector3 segmentStart = _corners[i];
                Vector3 segmentEnd = _corners[(i + 1) % CornerCount];
                Vector3 pointOnSegment = ClosestPointOnSegment(worldPosition, segmentStart, segmentEnd);

                float distanceSqr = (worldPosition - pointOnSegment).sqrMagnitude;
                if (distanceSqr >= closestDistanceSqr) { continue; }

                closestDistanceSqr = distanceSqr;
                closestPoint = pointOnSegment;
            }

            return closestPoint;
        }

        private static Vector3 ClosestPointOnSegment(Vector3 point, Vector3 segmentStart, Vector3 segmentEnd)
        {
            Vector3 edge = segmentEnd - segmentStart;
            float edgeSqrMagnitude = edge.sqrMagnitude;

            // A degenerate edge returns its start instead of dividing by zero.
            if (edgeSqrMagnitude <= Mathf.Epsilon) { return segmentStart; }

            // t is the projection along the edge, clamped to the segment. Example: edge
            // (0,0,0)->(10,0,0), point (15,2,0): t = 1.5, clamped to 1, which gives (10,0,0).
            float t = Vector3.Dot(point - segmentStart, edge) / edgeSqrMagnitude;
            t = Mathf.Clamp01(t);

            return segmentStart + edge * t;
        }

        private void OnDrawGizmos()
        {
            if (!_drawGizmos) { return; }
            if (!IsValid) { return; }

            for (int i = 0; i < CornerCount; i++)
            {
                Vector3 a = _corners[i];
                Vector3 b = _corners[(i + 1) % CornerCount];
                Gizmos.DrawLine(a, b);
                Gizmos.DrawSphere(a, _gizmoPointRadius);
            }
        }
    }
}
