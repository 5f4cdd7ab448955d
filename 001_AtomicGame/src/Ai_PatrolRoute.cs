/*
 * Builds a patrol route from a GameObject's child transforms and draws it as gizmos. The route
 * component rebuilds the route's cached point list in Awake and OnValidate. Each child contributes
 * its world position in hierarchy order, plus its point data if it carries a patrol point
 * component. The gizmo code draws arrows that depend on the patrol mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Game {
    [Serializable]
    public class AI_PatrolPointData {
        /// <summary>
        /// Not taken from serialized data here; CollectCachedPoints overwrites it with the child's
        /// world position.
        /// </summary>
        public Vector3 Position { get; set; }
        public float waitTime;
        public bool requireStopRotate = true;
    }

    public class AI_PatrolPointMono : MonoBehaviour {
        public AI_PatrolPointData patrolPointData;
    }
    [Serializable]
    public class Ai_PatrolRoute {
        [SerializeField]
        private Ai_PatrolMode _patrolMode;
        public Ai_PatrolMode PatrolMode => _patrolMode;
        /// <summary>
        /// A read-only view of the cached list itself, so it changes whenever the cache is rebuilt.
        /// </summary>
        public IReadOnlyList<AI_PatrolPointData> Points => _cachedPoints;
        // api
        public void CollectCachedPoints(Transform transform) {
            _cachedPoints.Clear();
            // Enumerates direct children only, in hierarchy order, which becomes the route order.
            foreach (Transform point in transform) {
                if(point == transform) continue;
                if (point.TryGetComponent<AI_PatrolPointMono>(out var pointMono)) {
                    // The component's own data object is updated and added, so the route and the
                    // component share that instance.
                    pointMono.patrolPointData.Position = point.position;
                    _cachedPoints.Add(pointMono.patrolPointData);
                } else {
                    // Plain children get a wait time of 0 and require a stop-rotate.
                    _cachedPoints.Add(new AI_PatrolPointData { Position = point.position, requireStopRotate = true });
                }
            }
        }
        // cache
        private readonly List<AI_PatrolPointData> _cachedPoints = new();
    }

    public class AI_PatrolRouteMono : MonoBehaviour {
        [SerializeField]
        private Ai_PatrolRoute _patrolRoute;
        public Ai_PatrolRoute PatrolRoute => _patrolRoute;
        [SerializeField]
        private bool isDebugging = true;
        [SerializeField]
        private Color _debugPointColor = Color.red;
        [SerializeField]
        private Color _debugLineColor = Color.blue;
        [SerializeField]
        private Vector3 _debugLineOffset = new Vector3(0, 0.1f, 0);

        private void Awake() {
            RebuildCache();
        }

        /// <summary>
        /// Also rebuilds in the editor whenever inspector values change.
        /// </summary>
        private void OnValidate() {
            RebuildCache();
        }

        private void OnDrawGizmos() {
            if(isDebugging == false) return;
        }

        private void RebuildCache() {
            _patrolRoute.CollectCachedPoints(transform);
        }

        private void DrawPatrolRouteGizmos(
            IReadOnlyList<AI_PatrolPointData> points
        ) {
            var endPoints = points.ToList();
            if (endPoints.Count == 0) return;

            // 노드들
            for (var i = 0; i < endPoints.Count; i++) {
                var s = endPoints[i].Position + _debugLineOffset;
                // Only points that require a stop-rotate get a sphere.
                if (endPoints[i].requireStopRotate) {
                    Gizmos.color = _debugPointColor;
                    Gizmos.DrawSphere(s, 0.1f);
                }
                if (_patrolRoute.PatrolMode == Ai_PatrolMode.Sequential) {
                    // The modulo closes the loop: with 3 points the arrows go 0 to 1, 1 to 2 and 2
                    // to 0.
                    var e = endPoints[(i + 1) % endPoints.Count].Position + _debugLineOffset;
                    TaltaLorGizmosHelper.DrawLineWithArrow(s, e, _debugLineColor, _debugPointColor);
                    continue;
                }
                if (_patrolRoute.PatrolMode == Ai_PatrolMode.PingPong) {
                    // The last point gets no forward arrow; the loop after this one adds the
                    // backward arrows.
                    if (i < endPoints.Count - 1) {
                        var e = endPoints[i + 1].Position + _debugLineOffset;
                        TaltaLorGizmosHelper.DrawLineWithArrow(s, e, _debugLineColor, _debugPointColor);
                    }
                    continue;
                }
                // Random
                for (var j = 0; j < endPoints.Count; j++) {
                    if (i == j) continue;
                    var e = endPoints[j].Position + _debugLineOffset;
                    TaltaLorGizmosHelper.DrawLineWithArrow(s, e, _debugLineColor, _debugPointColor);
                }
            }

            if (_patrolRoute.PatrolMode == Ai_PatrolMode.PingPong) {
                for (var i = endPoints.Count - 1; i > 0; i--) {
                    var s = endPoints[i].Position + _debugLineOffset;
                    var e = endPoints[i - 1].Position + _debugLineOffset;
                    TaltaLorGizmosHelper.DrawLineWithArrow(s, e, _debugLineColor, _debugPointColor);
                }
            }
        }
    }
}
