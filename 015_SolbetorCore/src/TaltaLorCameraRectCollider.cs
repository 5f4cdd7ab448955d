/*
 * Surrounds the camera's ground footprint with four box-collider walls. Awake creates one child
 * wall per edge. Every LateUpdate then reads the corners from the referenced
 * TaltaLorCameraRectOnSurface and resizes, moves and turns each wall so it stands on its edge,
 * pushed outward by that edge's offset. While the rect reports itself invalid, the walls are not
 * touched and keep their last pose.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorCameraRectCollider : TaltaLorMonoBehaviour
    {
        private const int EdgeCount = 4;
        private const int BottomEdgeIndex = 0;
        private const int RightEdgeIndex = 1;
        private const int TopEdgeIndex = 2;
        private const int LeftEdgeIndex = 3;

        [SerializeField] private TaltaLorCameraRectOnSurface _cameraRect;
        [SerializeField] private int _wallLayerId;
        [SerializeField] private float _wallHeight = 20f;
        [SerializeField] private float _wallThickness = 0.5f;
        [SerializeField] private float _bottomOffset;
        [SerializeField] private float _rightOffset;
        [SerializeField] private float _topOffset = 3f;
        [SerializeField] private float _leftOffset;
        [SerializeField] private bool _isTrigger;
        [SerializeField] private bool _drawGizmos = true;

        /// <summary>
        /// Indexed by the edge constants. Each wall runs from one corner to the next in
        /// bottom-left, bottom-right, top-right, top-left order.
        /// </summary>
        private readonly BoxCollider[] _walls = new BoxCollider[EdgeCount];

        private void Awake()
        {
            CreateWalls();
        }

        private void LateUpdate()
        {
            if (_cameraRect == null) { return; }
            if (!_cameraRect.IsValid) { return; }

            UpdateWalls();
        }

        private void CreateWalls()
        {
            for (int i = 0; i < EdgeCount; i++)
            {
                // Layer and trigger flag are read only here, at creation, so changing them in the
                // inspector later does not affect walls that already exist.
                GameObject wallObject = new GameObject($"CameraRectWall_{i}")
                {
                    layer = _wallLayerId,
                };
                wallObject.transform.SetParent(transform, false);

                BoxCollider wall = wallObject.AddComponent<BoxCollider>();
                wall.isTrigger = _isTrigger;
                _walls[i] = wall;
            }
        }

        private void UpdateWalls()
        {
            SetWall(BottomEdgeIndex, _cameraRect.BottomLeft, _cameraRect.BottomRight, _bottomOffset);
            SetWall(RightEdgeIndex, _cameraRect.BottomRight, _cameraRect.TopRight, _rightOffset);
            SetWall(TopEdgeIndex, _cameraRect.TopRight, _cameraRect.TopLeft, _topOffset);
            SetWall(LeftEdgeIndex, _cameraRect.TopLeft, _cameraRect.BottomLeft, _leftOffset);
        }

        private void SetWall(int index, Vector3 start, Vector3 end, float offset)
        {
            BoxCollider wall = _walls[index];
            if (wall == null) { return; }

            Vector3 edge = end - start;
            float edgeLength = edge.magnitude;
            // Coincident corners disable the wall instead of building a zero-length box. The wall
            // is enabled again on the next frame where the edge has length.
            if (edgeLength <= Mathf.Epsilon)
            {
                wall.enabled = false;
                return;
            }

            wall.enabled = true;

            Vector3 center = (start + end) * 0.5f;
            Vector3 normal = _cameraRect.SurfaceNormal;
            // The cross product of the normal and the edge direction lies in the surface,
            // perpendicular to the edge, but its sign depends on edge direction. The test below
            // flips it whenever it points toward the rect's centroid. Example: bottom edge
            // (0,0,0)->(10,0,0) with normal up gives (0,0,-1); the centroid (5,0,5) minus the
            // midpoint (5,0,0) dotted with it is -5, so there is no flip and the wall goes to -z.
            Vector3 outward = Vector3.Cross(normal, edge.normalized);
            if (Vector3.Dot((_cameraRect.BottomLeft + _cameraRect.BottomRight + _cameraRect.TopRight + _cameraRect.TopLeft) * 0.25f - center, outward) > 0f)
            {
                outward = -outward;
            }

            center += outward * offset;
            // Lifting by half the height puts the box's base, not its middle, on the surface.
            wall.transform.position = center + normal * (_wallHeight * 0.5f);
            // LookRotation aligns local z with the edge and local y with the normal, which is why
            // the size puts length in z, height in y and thickness in x.
            wall.transform.rotation = Quaternion.LookRotation(edge, normal);
            wall.size = new Vector3(_wallThickness, _wallHeight, edgeLength);
        }

        private void OnDrawGizmos()
        {
            if (!_drawGizmos) { return; }
            if (_walls == null) { return; }

            for (int i = 0; i < _walls.Length; i++)
            {
                BoxCollider wall = _walls[i];
                if (wall == null) { continue; }
                if (!wall.enabled) { continue; }

                // Drawing in the wall's local matrix shows the box rotated. The matrix is reset
                // after the loop so that later gizmo drawing uses world space.
                Gizmos.matrix = wall.transform.localToWorldMatrix;
                Gizmos.DrawWireCube(wall.center, wall.size);
            }

            Gizmos.matrix = Matrix4x4.identity;
        }
    }
}
