/*
 * Builds a looping route from this object's child markers and hands it to a receiver found near an
 * assignment point. While enabled, each game-initialized event triggers a search around that
 * point, and a found ITaltaLorWayPointsReceiver is given this component. Assigning AgentTypeId
 * rebuilds the route in order: collect marker positions, snap them to the NavMesh for that agent
 * type, then bake NavMesh paths between consecutive points, closing back to the first, into a
 * second list. Separate cursors step through the raw and baked lists and are not reset by a
 * rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// One route stop; when the merge passes find coinciding positions, a flagged copy wins.
    /// </summary>
    [Serializable]
    public struct TaltaLorWayPoint
    {
        public Vector3 Position;
        public bool RequireStopRotate;

        public TaltaLorWayPoint(Vector3 position, bool requireStopRotate = false)
        {
            Position = position;
            RequireStopRotate = requireStopRotate;
        }
    }

    /// <summary>
    /// Stores ordered world-space waypoints for the owning GameObject.
    /// </summary>
    public class TaltaLorWayPoints : TaltaLorMonoBehaviour
    {
        [Header("Assignment")]
        [SerializeField] private Transform _assignmentPoint;
        
        [Header("Settings")]
        [SerializeField] private bool _lastPointIsOwner = true;
        /// <summary>
        /// When set, the baked list is rotated after baking so it starts at the corner nearest this
        /// object's position.
        /// </summary>
        [SerializeField] private bool _navMeshClosestPointIsFirst = true;
        
        [SerializeField] private float _assignmentRadius = 2f;
        
        [SerializeField] private LayerMask _receiverLayerMask = 0;
        [SerializeField] private QueryTriggerInteraction _receiverTriggerInteraction = QueryTriggerInteraction.Ignore;
        
        [Header("Debug")]
        [SerializeField] private Color _debugColor = Color.blue;
        [SerializeField] private Vector3 _debugLineOffset = new Vector3(0f, 0.5f, 0f);
        
        /// <summary>
        /// Raw route: marker positions in child order, then optionally the owner, with exact
        /// duplicates removed and positions snapped to the NavMesh after AgentTypeId is assigned.
        /// </summary>
        private readonly List<TaltaLorWayPoint> _cachedWayPoints = new List<TaltaLorWayPoint>();
        /// <summary>
        /// Baked route: the NavMesh path corners of each successfully calculated leg between
        /// consecutive raw points, including the leg back to the first.
        /// </summary>
        private readonly List<TaltaLorWayPoint> _cachedNavMeshPoints = new List<TaltaLorWayPoint>();
        private readonly TaltaLorGameInitializedEventBusListener _eventBusListener = new TaltaLorGameInitializedEventBusListener();

        private readonly Collider[] _detectingBuffers = new Collider[16];
        
        private int? _agentTypeId;
        public int? AgentTypeId
        {
            get => _agentTypeId;
            // Every assignment, including the same value, rebuilds both cached lists; in this file
            // only this path snaps and bakes the route.
            set => SetAgentTypeId(value);
        }

        private void SetAgentTypeId(int? value)
        {
            _agentTypeId = value;

            // Order matters: snapping works on the freshly collected positions, and baking reads
            // the snapped ones.
            CollectCachedWayPoints();
            SnapWayPointsToNavMesh();
            BakeCachedNavMeshPath();
        }
        
        private int _cachedWayPointIndex = 0;
        private int _cachedNavMeshWayPointIndex = 0;

        /// <summary>
        /// Returns all waypoint positions as an array.
        /// </summary>
        public Vector3[] WayPoints => _cachedWayPoints.Select(p => p.Position).ToArray();
        /// <summary>
        /// Returns the entry at the current cursor, not the final entry, and indexes directly, so
        /// an empty list or stale cursor throws instead of failing like TryGetCurrentWayPoint.
        /// </summary>
        public TaltaLorWayPoint LastPoint => _cachedWayPoints[_cachedWayPointIndex];
        
        public Vector3[] NavMeshWayPoints => _cachedNavMeshPoints.Select(p => p.Position).ToArray();
        public TaltaLorWayPoint NavMeshLastPoint => _cachedNavMeshPoints[_cachedNavMeshWayPointIndex];

        public Transform AssignmentPoint => _assignmentPoint;

        public float AssignmentRadius => _assignmentRadius;

        /// <summary>
        /// Tries to get the waypoint at the current index.
        /// </summary>
        /// <param name="wayPoint">The current waypoint, or default when the index is invalid.</param>
        public bool TryGetCurrentWayPoint(out TaltaLorWayPoint wayPoint)
        {
            wayPoint = default;
            
            // Checked before indexing because the cursor can be stale after a rebuild.
            if (_cachedWayPoints.ExtIsValidIndex(_cachedWayPointIndex))
            {
                wayPoint = _cachedWayPoints[_cachedWayPointIndex];
                return true;
            }
            
            return false;
        }

        public bool TryGetCurrentNavMeshWayPoint(out TaltaLorWayPoint wayPoint)
        {
            wayPoint = default;
            
            if (_cachedNavMeshPoints.ExtIsValidIndex(_cachedNavMeshWayPointIndex))
            {
                wayPoint = _cachedNavMeshPoints[_cachedNavMeshWayPointIndex];
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Move to the next waypoint.
        /// </summary>
        public void NextWayPoint()
        {
            _cachedWayPointIndex.ExtIncreaseCycle(_cachedWayPoints.Count);
        }

        /// <summary>
        /// Move to the next NavMesh waypoint.
        /// </summary>
        public void NextNavMeshWayPoint()
        {
            _cachedNavMeshWayPointIndex.ExtIncreaseCycle(_cachedNavMeshPoints.Count);
        }

        private void Reset()
        {
            // Defaults the search center to this object when no assignment point is set.
            if (!_assignmentPoint)
            {
                _assignmentPoint = transform;;
            }
        }

        private void OnValidate()
        {
            if (!_assignmentPoint)
            {
                _assignmentPoint = transform;;
            }
        }

        private void OnEnable()
        {
            // Mirrored in OnDisable, so a disabled component ignores the event and enable cycles
            // don't stack handlers.
            _eventBusListener.OnEvent += OnEvent;
            _eventBusListener.Subscribe();
        }

        private void OnDisable()
        {
            _eventBusListener.Unsubscribe();
            _eventBusListener.OnEvent -= OnEvent;
        }

        private void OnEvent(TaltaLorGameInitializedEventBus obj)
        {
            TryAssignReceiver();
        }

        private void InitializeTryAssignReceiver()
        {
            TaltaLorGameInitializedEventBus.Publish();
        }
        
        private bool TryAssignReceiver()
        {
            // Searches within _assignmentRadius of the assignment point on the receiver layers,
            // using the shared buffer and a selector giving each collider's bounds center.
            if (!_assignmentPoint.ExtTryFindClosestTarget(0f, _assignmentRadius, _receiverLayerMask, _detectingBuffers, out Collider closestCollider, _receiverTriggerInteraction, collider => collider.bounds.center))
            {
                return false;   
            }
            
            // Only the single collider the search returns is inspected for the interface.
            if (closestCollider.TryGetComponent(out ITaltaLorWayPointsReceiver receiver))
            {
                // The receiver gets this component itself, so it sees later rebuilds and shares
                // the same cursors.
                receiver.SetWayPoints(this);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Collects waypoints from direct child transforms and optionally appends this transform as the last point.
        /// Child waypoints are visual markers only, so their GameObjects are deactivated after collection.
        /// </summary>
        private void CollectCachedWayPoints()
        {
            _cachedWayPoints.Clear();

            // Enumerating a Transform yields direct children in hierarchy order, inactive ones
            // included, so markers hidden by an earlier call are still collected.
            foreach (Transform child in transform)
            {
                if (child == transform)
                {
                    continue;
                }

                _cachedWayPoints.Add(new TaltaLorWayPoint(child.position, true));
                child.gameObject.SetActive(false);
            }

            if (_lastPointIsOwner)
            {
                // Appended last: children A and B give the raw route A, B, owner, and the loop
                // closes owner to A.
                _cachedWayPoints.Add(new TaltaLorWayPoint(transform.position, true));
            }

            RemoveDuplicatePositions(_cachedWayPoints);
        }
        
        private void SnapWayPointsToNavMesh()
        {
            for (int i = 0; i < _cachedWayPoints.Count; i++)
            {
                TaltaLorWayPoint point = _cachedWayPoints[i];
                
                // If the lookup fails, the point keeps its original position.
                if (TaltaLorNavMeshHelper.TryGetClosestNavMeshEdgePoint(point.Position, out Vector3 result, AgentTypeId, 1f))
                {
                    point.Position = result;
                    // The list holds structs, so the edited copy must be written back or the
                    // change is lost.
                    _cachedWayPoints[i] = point;
                }
            }

            // Separate points can snap onto the same edge point, so duplicates are removed again.
            RemoveDuplicatePositions(_cachedWayPoints);
        }
        
        /// <summary>
        /// Calculates the full NavMesh travel path that follows all collected waypoints until the path returns
        /// to the first waypoint. The generated path is cached as a list of travel positions for later movement.
        /// 
        /// Caching list of positions in advance to reduce runtime computation.
        /// </summary>
        private void BakeCachedNavMeshPath()
        {
            _cachedNavMeshPoints.Clear();

            for (int i = 0; i < _cachedWayPoints.Count; i++)
            {
                TaltaLorWayPoint current = _cachedWayPoints[i];
                // The modulo closes the loop: with 3 points the legs are 0 to 1, 1 to 2, 2 to 0;
                // one point paths to itself, and an empty list bakes nothing.
                TaltaLorWayPoint next = _cachedWayPoints[(i + 1) % _cachedWayPoints.Count];

                // A failed leg is skipped, so the baked list runs straight from the previous leg's
                // corners to the next successful leg's.
                if (!TaltaLorNavMeshHelper.TryCalculatePath(current.Position, next.Position, out Vector3[] result, AgentTypeId))
                {
                    continue;
                }

                for (int j = 0; j < result.Length; j++)
                {
                    Vector3 r = result[j];
                    
                    // Only a leg's first corner inherits its start waypoint's flag; intermediate
                    // corners stay unflagged.
                    bool requireStopRotate = j == 0 && current.RequireStopRotate;

                    _cachedNavMeshPoints.Add(new TaltaLorWayPoint(r, requireStopRotate));
                }
            }
            
            // Only neighbouring duplicates (and the last point matching the first) are merged, so
            // a route that passes the same corner twice keeps both visits.
            RemoveConsecutiveDuplicatePositions(_cachedNavMeshPoints);
            
            if (_navMeshClosestPointIsFirst)
            {
                RotateNavMeshPointsToClosest();
            }
        }
        
        private static void RemoveConsecutiveDuplicatePositions(List<TaltaLorWayPoint> list)
        {
            // Walks backward so RemoveAt never shifts an element still to be visited.
            for (int i = list.Count - 1; i > 0; i--)
            {
                if (!list[i].Position.Equals(list[i - 1].Position))
                {
                    continue;
                }

                // A flagged later twin overwrites its neighbour, so the merged entry is flagged if
                // either was.
                if (list[i].RequireStopRotate)
                {
                    list[i - 1] = list[i];
                }

                list.RemoveAt(i);
            }

            // Wrap-around pass: [P t, Q f, Q t, R f, P f] ends as [P t, Q t, R f], the Q pair
            // merging above and the trailing P into the first.
            int last = list.Count - 1;

            if (last > 0 && list[last].Position.Equals(list[0].Position))
            {
                if (list[last].RequireStopRotate)
                {
                    list[0] = list[last];
                }

                list.RemoveAt(last);
            }
        }

        /// <summary>
        /// Merges exact-equal positions anywhere, keeping first-appearance order and a flagged
        /// entry if any: [A f, B t, A t] becomes [A t, B t].
        /// </summary>
        private static void RemoveDuplicatePositions(List<TaltaLorWayPoint> list)
        {
            // 같은 위치 포인트들 그룹 묶기
            List<TaltaLorWayPoint> uniquePoints = list
                .GroupBy(p => p.Position)
                .Select(g =>
                {
                    foreach (TaltaLorWayPoint point in g)
                    {
                        if (point.RequireStopRotate)
                        {
                            return point;
                        }
                    }

                    // No flagged entry in the group: keep its first occurrence.
                    return g.First();
                })
                .ToList();

            list.Clear();
            list.AddRange(uniquePoints);
        }

        private void RotateNavMeshPointsToClosest()
        {
            Vector3 origin = transform.position;
            
            int closestIndex = 0;
            float closestSqrDistance = float.MaxValue;

            for (int i = 0; i < _cachedNavMeshPoints.Count; i++)
            {
                float sqrDistance = (origin - _cachedNavMeshPoints[i].Position).sqrMagnitude;

                if (sqrDistance < closestSqrDistance)
                {
                    closestSqrDistance = sqrDistance;
                    closestIndex = i;
                }
            }

            if (closestIndex == 0)
            {
                return;
            }

            // Keeps cyclic order: with 5 entries and closest index 2, the new order is 2, 3, 4, 0,
            // 1.
            List<TaltaLorWayPoint> rotatedPoints = _cachedNavMeshPoints
                .Skip(closestIndex)
                .Concat(_cachedNavMeshPoints.Take(closestIndex))
                .ToList();

            _cachedNavMeshPoints.Clear();
            _cachedNavMeshPoints.AddRange(rotatedPoints);
        }

        /// <summary>
        /// Draws the receiver assignment radius and makes sure waypoints are collected.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (!isDebugging)
            {
                return;
            }
            
            if (_assignmentPoint != null)
            {
                Gizmos.color = _debugColor;
                Gizmos.DrawWireSphere(_assignmentPoint.position, _assignmentRadius);
            }

            // Collecting here also deactivates the child markers, including in edit mode while
            // gizmos are drawn, but does not snap or bake.
            if (_cachedWayPoints.Count == 0)
            {
                CollectCachedWayPoints();
            }
        }

        private void DrawWaypointGizmos(IEnumerable<TaltaLorWayPoint> points)
        {
            List<TaltaLorWayPoint> list = points.ToList();

            if (list.Count == 0)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                Vector3 current = list[i].Position + _debugLineOffset;

                if (list[i].RequireStopRotate)
                {
                    Gizmos.color = Color.red;
                    Gizmos.DrawSphere(current, 0.1f);
                }

                Vector3 next = list[(i + 1) % list.Count].Position + _debugLineOffset;

                TaltaLorGizmosHelper.DrawLineWithArrow(current, next, _debugColor, _debugColor);
            }
        }
    }
}
