using System;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorPhysicsExtensions
    {
        public static bool ExtTryGetHitPoint(this Transform origin, LayerMask layerMask, out Vector3 hitPoint, float maxDistance = 1000f)
        {
            // Trigger colliders are ignored. The green or red debug lines are visible only in the
            // Scene view.
            if (Physics.Raycast(new Ray(origin.position, origin.forward), out RaycastHit lastHit, maxDistance, layerMask,
                    QueryTriggerInteraction.Ignore))
            {
                Debug.DrawLine(origin.transform.position, lastHit.point, Color.green);
                hitPoint = lastHit.point;
                return true;
            }
            else
            {
                // On a miss, a red line is drawn over the full maxDistance.
                Vector3 fallbackPoint = origin.transform.position + origin.transform.forward * maxDistance;
                Debug.DrawLine(origin.transform.position, fallbackPoint, Color.red);
            }

            hitPoint = default;
            return false;
        }

        public static bool ExtTryFindClosestTarget(
            this Transform origin,
            float radiusMin,
            float radiusMax,
            LayerMask layerMask,
            Collider[] buffers,
            out Collider target,
            QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Ignore,
            Func<Collider, Vector3> positionProvider = null,
            Transform ignoreRoot = null)
        {
            target = null;
            if (!origin) return false;
            if (buffers == null || buffers.Length == 0) return false;

            var pos = origin.position;
            var minSqr = radiusMin * radiusMin;
            var bestSqr = float.MaxValue;

            // Results are capped at buffers.Length, so when the buffer fills, some colliders in
            // range are never considered.
            int hitCount = Physics.OverlapSphereNonAlloc(pos, radiusMax, buffers, layerMask, triggerInteraction);
            for (int i = 0; i < hitCount; i++)
            {
                var cand = buffers[i];
                if (!cand) continue;

                // 내 자신/내 루트 제외 (옵션)
                if (ignoreRoot && cand.transform.IsChildOf(ignoreRoot)) continue;

                // positionProvider can supply a point other than the transform position, such as a
                // bounds centre.
                var c = positionProvider != null ? positionProvider(cand) : cand.transform.position;
                var d = (c - pos).sqrMagnitude;
                // Keeps only targets in a shell. With a radiusMin of 2 and a radiusMax of 10,
                // anything closer than 2 is skipped.
                if (d < minSqr) continue;
                if (d >= bestSqr) continue;

                bestSqr = d;
                target = cand;
            }

            return target != null;
        }
    }
}
