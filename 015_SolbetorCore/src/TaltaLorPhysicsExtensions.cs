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
            float minDistance,
            float maxDistance,
            LayerMask layerMask,
            Collider[] buffers,
            out Collider target,
            QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Ignore,
            Func<Collider, Vector3> getSelectionPosition = null,
            Transform ignoreRoot = null)
        {
            target = null;
            if (!origin) return false;
            if (buffers == null || buffers.Length == 0) return false;

            var pos = origin.position;
            var minSqr = minDistance * minDistance;
            var bestSqr = float.MaxValue;

            // Results are capped at buffers.Length, so when the buffer fills, some colliders in
            // range are never considered.
            int hitCount = Physics.OverlapSphereNonAlloc(pos, maxDistance, buffers, layerMask, triggerInteraction);
            for (int i = 0; i < hitCount; i++)
            {
                var cand = buffers[i];
                if (!cand) continue;

                // 내 자신/내 루트 제외 (옵션)
                if (ignoreRoot && cand.transform.IsChildOf(ignoreRoot)) continue;

                // getSelectionPosition can supply a point other than the transform position, such
                // as a bounds centre.
                var c = getSelectionPosition != null ? getSelectionPosition(cand) : cand.transform.position;
                var d = (c - pos).sqrMagnitude;
                // Keeps only targets in a shell. With a minDistance of 2 and a maxDistance of 10,
                // anything closer than 2 is skipped.
                if (d < minSqr) continue;
                if (d >= bestSqr) continue;

                bestSqr = d;
                target = cand;
            }

            return target != null;
        }

        /// <summary>
        /// Adds a trigger copy of a box, sphere or capsule collider to the same GameObject, larger
        /// by increasePercent (5 makes it 5 % larger). Other collider types get no copy and a
        /// warning, and the result is null.
        /// </summary>
        public static Collider ExtCreateTriggerCopy(this Collider collider, float increasePercent)
        {
            float scale = 1f + increasePercent / 100f;
            GameObject go = collider.gameObject;
            Collider copy;

            switch (collider)
            {
                case BoxCollider box:
                {
                    var boxCopy = go.AddComponent<BoxCollider>();
                    boxCopy.center = box.center;
                    boxCopy.size = box.size * scale;
                    copy = boxCopy;
                    break;
                }
                case SphereCollider sphere:
                {
                    var sphereCopy = go.AddComponent<SphereCollider>();
                    sphereCopy.center = sphere.center;
                    sphereCopy.radius = sphere.radius * scale;
                    copy = sphereCopy;
                    break;
                }
                case CapsuleCollider capsule:
                {
                    var capsuleCopy = go.AddComponent<CapsuleCollider>();
                    capsuleCopy.center = capsule.center;
                    capsuleCopy.direction = capsule.direction;
                    capsuleCopy.radius = capsule.radius * scale;
                    capsuleCopy.height = capsule.height * scale;
                    copy = capsuleCopy;
                    break;
                }
                default:
                    Debug.LogWarning($"No trigger copy for collider type {collider.GetType().Name}", collider);
                    return null;
            }

            copy.isTrigger = true;
            return copy;
        }

        /// <summary>
        /// World centres of the capsule's two end spheres (as Physics.OverlapCapsule takes them)
        /// and its world radius. Scale counts: the radius grows with the larger of the two scale
        /// axes across the capsule. A height below the diameter gives the same point twice.
        /// </summary>
        public static void ExtGetPointsAndRadius(this CapsuleCollider capsule, out Vector3 p0, out Vector3 p1, out float radius)
        {
            Transform t = capsule.transform;
            Vector3 scale = t.lossyScale.ExtAbs();

            Vector3 axis;
            float axisScale;
            float radiusScale;
            switch (capsule.direction)
            {
                case 0:
                    axis = Vector3.right;
                    axisScale = scale.x;
                    radiusScale = Mathf.Max(scale.y, scale.z);
                    break;
                case 2:
                    axis = Vector3.forward;
                    axisScale = scale.z;
                    radiusScale = Mathf.Max(scale.x, scale.y);
                    break;
                default:
                    axis = Vector3.up;
                    axisScale = scale.y;
                    radiusScale = Mathf.Max(scale.x, scale.z);
                    break;
            }

            radius = capsule.radius * radiusScale;
            float halfLine = Mathf.Max(0f, capsule.height * axisScale * 0.5f - radius);
            Vector3 center = t.TransformPoint(capsule.center);
            Vector3 worldAxis = t.rotation * axis;

            p0 = center - worldAxis * halfLine;
            p1 = center + worldAxis * halfLine;
        }

        /// <summary>
        /// Radius of the collider around its up axis in world units: the scaled radius of a
        /// sphere or capsule, otherwise the larger horizontal half-size of its world bounds.
        /// </summary>
        public static float ExtGetRadius(this Collider collider)
        {
            Vector3 scale = collider.transform.lossyScale.ExtAbs();

            switch (collider)
            {
                case SphereCollider sphere:
                    return sphere.radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
                case CapsuleCollider capsule:
                    capsule.ExtGetPointsAndRadius(out _, out _, out float radius);
                    return radius;
                default:
                    Vector3 extents = collider.bounds.extents;
                    return Mathf.Max(extents.x, extents.z);
            }
        }
    }
}
