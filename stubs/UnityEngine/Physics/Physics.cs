// Stand-in for UnityEngine.Physics: gravity, and ray/shape casts, overlaps, penetration and closest-point queries
// against the world shapes of enabled colliders on active GameObjects, honouring layer masks and trigger rules.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity { get; set; } = DefaultGravity;

        /// <summary>Whether queries with QueryTriggerInteraction.UseGlobal hit triggers.</summary>
        public static bool queriesHitTriggers { get; set; } = true;

        internal static void ResetSettings()
        {
            gravity = DefaultGravity;
            queriesHitTriggers = true;
        }

        /// <summary>The stand-in reads transforms directly, so there is nothing to sync.</summary>
        public static void SyncTransforms() { }

        // ---------- Raycast ----------

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            First(RayHits(origin, direction, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Fill(RayHits(origin, direction, maxDistance, layerMask, queryTriggerInteraction), results);

        // ---------- SphereCast ----------

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            First(SweepHits(origin, origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Fill(SweepHits(origin, origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true), results);

        // ---------- CapsuleCast ----------

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            CapsuleCast(point1, point2, radius, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            First(SweepHits(point1, point2, radius, direction, maxDistance, layerMask, queryTriggerInteraction, false), out hitInfo);

        public static int CapsuleCastNonAlloc(Vector3 point1, Vector3 point2, float radius, Vector3 direction, RaycastHit[] results,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Fill(SweepHits(point1, point2, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true), results);

        // ---------- Overlap ----------

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Fill(Overlaps(PhysicsShape.Sphere(position, radius), layerMask, queryTriggerInteraction), results);

        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Fill(Overlaps(PhysicsShape.Capsule(point0, point1, radius), layerMask, queryTriggerInteraction), results);

        // ---------- Penetration, closest point ----------

        /// <summary>The point on the collider, placed at position/rotation, nearest to point (point itself when inside).</summary>
        public static Vector3 ClosestPoint(Vector3 point, Collider collider, Vector3 position, Quaternion rotation) =>
            PhysicsGeometry.ClosestPoint(collider.WorldShape(position, rotation), point);

        /// <summary>
        /// Whether the two colliders, placed at the given poses, overlap; if so, the direction to move A and the distance that
        /// separates them.
        /// </summary>
        public static bool ComputePenetration(Collider colliderA, Vector3 positionA, Quaternion rotationA, Collider colliderB,
            Vector3 positionB, Quaternion rotationB, out Vector3 direction, out float distance) =>
            PhysicsGeometry.Penetration(colliderA.WorldShape(positionA, rotationA), colliderB.WorldShape(positionB, rotationB),
                out direction, out distance);

        // ---------- internals ----------

        private static bool HitsTriggers(QueryTriggerInteraction q) =>
            q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);

        private static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction q)
        {
            var triggers = HitsTriggers(q);
            foreach (var c in PhysicsWorld.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !triggers) continue;
                yield return c;
            }
        }

        private static bool Normalize(Vector3 direction, float maxDistance, out Vector3 dir)
        {
            dir = Vector3.zero;
            var len = direction.magnitude;
            if (len < 1e-12f || float.IsNaN(len) || float.IsNaN(maxDistance) || maxDistance < 0f) return false;
            dir = direction / len;
            return true;
        }

        private static List<RaycastHit> RayHits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            var hits = new List<RaycastHit>();
            if (!Normalize(direction, maxDistance, out var dir)) return hits;
            foreach (var c in Candidates(layerMask, q))
                if (PhysicsGeometry.Raycast(c.WorldShape(), origin, dir, maxDistance, out var t, out var n))
                    hits.Add(new RaycastHit(c, origin + dir * t, n, t));
            // Hits come back nearest first, so the RaycastNonAlloc array is sorted here, while
            // Unity promises no order for its NonAlloc results.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        /// <summary>
        /// Sweeps a capsule (a sphere when point1 == point2). Colliders overlapping at the start are reported with distance 0,
        /// point zero and the normal against the sweep when includeInitial (the All/NonAlloc forms), and skipped otherwise.
        /// </summary>
        private static List<RaycastHit> SweepHits(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance,
            int layerMask, QueryTriggerInteraction q, bool includeInitial)
        {
            var hits = new List<RaycastHit>();
            if (!Normalize(direction, maxDistance, out var dir)) return hits;
            foreach (var c in Candidates(layerMask, q))
            {
                if (!PhysicsGeometry.Sweep(point1, point2, radius, dir, maxDistance, c.WorldShape(),
                        out var t, out var p, out var n, out var inside)) continue;
                if (inside && !includeInitial) continue;
                hits.Add(new RaycastHit(c, p, n, t));
            }

            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        private static List<Collider> Overlaps(PhysicsShape query, int layerMask, QueryTriggerInteraction q)
        {
            var found = new List<Collider>();
            foreach (var c in Candidates(layerMask, q))
                if (PhysicsGeometry.Overlaps(query, c.WorldShape()))
                    found.Add(c);
            return found;
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        private static int Fill<T>(List<T> found, T[] results)
        {
            if (results == null) throw new ArgumentNullException(nameof(results));
            var n = Math.Min(found.Count, results.Length);
            for (var i = 0; i < n; i++)
                results[i] = found[i];
            return n;
        }
    }
}
