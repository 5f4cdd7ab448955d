/*
 * Describes a search region as a horizontal circle sector with a height band, and tests points
 * against it. The centre is Origin moved ForwardOffset along the normalised Forward. Radius and
 * angle are measured on the XZ plane from that centre, and height runs from the centre's y up to y
 * plus Height. The squared radius and the cosine of half the angle are computed once in the
 * constructor, so each test needs only one square root and no trigonometry. Contains,
 * ContainsRadiusHeight and ContainsRadius run subsets of the checks and report the first one that
 * fails.
 */
using UnityEngine;

namespace Solbetor.Common.Module
{
    public readonly struct TaltaLorTargetSearchArea
    {
        public readonly Vector3 Origin;
        public readonly Vector3 Forward;
        public readonly float Radius;
        public readonly float Angle;       // degrees
        public readonly float Height;
        public readonly float ForwardOffset; // 검색 중심 앞쪽 오프셋 (soft aim)

        private readonly float _sqrRadius;
        private readonly float _cosHalfAngle; // dot >= cos(half angle) 이면 시야 안

        public TaltaLorTargetSearchArea(Vector3 origin, Vector3 forward, float radius, float angle, float height, float forwardOffset)
        {
            Origin = origin;
            Forward = forward.normalized;
            Radius = radius;
            Angle = angle;
            Height = height;
            ForwardOffset = forwardOffset;

            _sqrRadius = Radius * Radius;
            // An Angle of 90 gives cos 45°, about 0.707. An Angle of 360 gives -1, which lets
            // every direction through.
            _cosHalfAngle = Mathf.Cos(Angle * 0.5f * Mathf.Deg2Rad);
        }

        // 전체 조건 검사
        public bool Contains(Vector3 targetPos, out TaltaLorTargetSearchAreaFail fail)
        {
            fail = TaltaLorTargetSearchAreaFail.None;

            Prepare(targetPos, out Vector3 originOffset, out Vector3 directionXZ);

            // Radius is checked first, so a point that is both too far and outside the angle
            // reports Radius.
            if (!CheckRadius(directionXZ))
            {
                fail = TaltaLorTargetSearchAreaFail.Radius;
                return false;
            }

            if (!CheckAngle(directionXZ))
            {
                fail = TaltaLorTargetSearchAreaFail.Angle;
                return false;
            }

            if (!CheckHeight(targetPos.y, originOffset.y))
            {
                fail = TaltaLorTargetSearchAreaFail.Height;
                return false;
            }

            return true;
        }

        public bool ContainsRadiusHeight(Vector3 targetPos, out TaltaLorTargetSearchAreaFail fail)
        {
            fail = TaltaLorTargetSearchAreaFail.None;

            Prepare(targetPos, out Vector3 originOffset, out Vector3 directionXZ);

            if (!CheckRadius(directionXZ))
            {
                fail = TaltaLorTargetSearchAreaFail.Radius;
                return false;
            }

            if (!CheckHeight(targetPos.y, originOffset.y))
            {
                fail = TaltaLorTargetSearchAreaFail.Height;
                return false;
            }

            return true;
        }
        
        public bool ContainsRadius(Vector3 targetPos, out TaltaLorTargetSearchAreaFail fail)
        {
            fail = TaltaLorTargetSearchAreaFail.None;

            Prepare(targetPos, out _, out Vector3 directionXZ);

            if (!CheckRadius(directionXZ))
            {
                fail = TaltaLorTargetSearchAreaFail.Radius;
                return false;
            }

            return true;
        }

        private void Prepare(
            Vector3 targetPos,
            out Vector3 originOffset,
            out Vector3 dirXZ)
        {
            originOffset = Origin + Forward * ForwardOffset;
            dirXZ = targetPos - originOffset;
            // Flattening y makes radius and angle horizontal, so a target's height never pushes it
            // out of range.
            dirXZ.y = 0f;
        }

        private bool CheckRadius(Vector3 dirXZ)
        {
            return dirXZ.sqrMagnitude <= _sqrRadius;
        }

        private bool CheckAngle(Vector3 dirXZ)
        {
            float sqr = dirXZ.sqrMagnitude;
            if (sqr < 0.0001f) return true; // 완전 중심 → 통과

            float dot = Vector3.Dot(
                Forward,
                dirXZ / Mathf.Sqrt(sqr)
            );

            // A target 60° off Forward has a dot of 0.5, which fails a 90° sector whose threshold
            // is about 0.707.
            return dot >= _cosHalfAngle;
        }

        private bool CheckHeight(float targetY, float originY)
        {
            // Both bounds are inclusive, and nothing below the centre passes. Forward keeps its y
            // component, so a tilted Forward with a nonzero ForwardOffset also moves the lower
            // bound.
            return targetY >= originY &&
                   targetY <= originY + Height;
        }
    }
}
