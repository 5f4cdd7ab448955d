/*
 * Finds the nearest collider that lies inside a view cone in front of a transform. It compares
 * squared distances first, so the square root is taken only for candidates that could win. It then
 * checks the unit direction against cosines computed by the caller. Null entries and colliders on
 * the transform itself are skipped. The result is null when nothing passes.
 */
namespace Atomic.Game
{
    using System.Collections.Generic;
    using UnityEngine;

    public static class ColliderUseCase
    {
        public static Collider FindClosestColliderInAngleRange(Transform transform, float cosLeft, float cosRight, HashSet<Collider> colliders)
        {
            Collider target = null;
            var closest = float.MaxValue;
            var forward = transform.forward;
            var up = transform.up;
            var position = transform.position;

            foreach (var collider in colliders)
            {
                if (collider == null)
                {
                    continue;
                }

                var t = collider.transform;
                if (t == transform)
                {
                    continue;
                }

                var direction = t.position - position;
                var distanceSqr = direction.sqrMagnitude;

                // A collider no nearer than the current best is rejected before any normalisation,
                // so on equal distances the first one found is kept.
                if (distanceSqr >= closest)
                {
                    continue;
                }

                // A collider at exactly the transform's position gives 1/0, which is infinity, so
                // dir and dot become NaN.
                var invLength = 1f / Mathf.Sqrt(distanceSqr);
                var dir = direction * invLength;

                var dot = Vector3.Dot(forward, dir);

                // The negated comparison also rejects a NaN dot. With cosRight 0.707 (a 90° cone),
                // a target 30° off forward has dot 0.866 and passes, while one 60° off has dot 0.5
                // and fails.
                if (!(dot >= cosRight))
                {
                    continue;
                }

                // A negative up·(forward×dir) puts the target on one side of forward, and that
                // side must also meet cosLeft, so the two half-angles can differ.
                var dot1 = Vector3.Dot(up, Vector3.Cross(forward, dir));
                if (dot1 < 0 && dot < cosLeft)
                {
                    continue;
                }

                target = collider;
                closest = distanceSqr;
            }

            return target;
        }
    }
}
