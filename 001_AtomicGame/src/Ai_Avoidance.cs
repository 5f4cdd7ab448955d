/*
 * Computes a flat sideways push that steers an agent around nearby agents. Each CalculateAvoidance
 * call finds agent colliders in a sphere around the owner and skips its own collider, coincident
 * neighbours and those well behind the move direction. For each remaining neighbour it adds a push
 * perpendicular to the move direction, away from that neighbour. The sum is capped at unit length
 * and scaled by the avoidance strength.
 */
using UnityEngine;

namespace Atomic.Game {
    public sealed class Ai_Avoidance {
        private const float RadiusMultiplier = 3f;
        private const QueryTriggerInteraction TriggerInteraction = QueryTriggerInteraction.Ignore;
        private readonly Transform _transform;
        private readonly LayerMask _agentMask;
        private readonly float _radius;
        private readonly float _avoidanceStrength;
        private readonly Collider[] _results;

        public Ai_Avoidance(
            Transform transform
            , LayerMask agentMask
            , float capsuleRadius
            , float avoidanceStrength
            , int maxColliders
        ) {
            _transform = transform;
            _agentMask = agentMask;
            // A capsule radius of 0.5 gives a query radius of 1.5.
            _radius = capsuleRadius * RadiusMultiplier;
            _avoidanceStrength = avoidanceStrength;
            // The buffer size caps how many neighbours one call can consider.
            _results = new Collider[maxColliders];
        }

        public Vector3 CalculateAvoidance(Vector3 moveDir) {
            var count = Physics.OverlapSphereNonAlloc(
                _transform.position
                , _radius
                , _results
                , _agentMask
                , TriggerInteraction
            );

            var avoidance = Vector3.zero;
            var ownerPos = _transform.position;

            // 에이전트는 캡슐 하나만 가지고 있도록 :)
            for (var i = 0; i < count; i++) {
                var col = _results[i];
                var other = col.transform;
                if (other == _transform) continue;

                var toOther = other.position - ownerPos;
                toOther.y = 0f;

                var distSq = toOther.sqrMagnitude;
                // Coincident neighbours give no direction to normalize, so they are skipped.
                if (distSq < 0.0001f) continue;

                // Neighbours more than about 104 degrees off the move direction (dot below -0.25)
                // are ignored below.
                var toOtherDir = toOther.normalized;

                // 이동 방향 뒤쪽에 있는 에이전트는 스킵
                if (Vector3.Dot(moveDir, toOtherDir) < -0.25f)
                    continue;
                
                // 가까울수록 강하게 밀림
                var strength = 1f - distSq / (_radius * _radius);
                // Each neighbour pushes sideways off moveDir, to the side away from it.
                var side = Vector3.Cross(Vector3.up, moveDir);
                if (Vector3.Dot(side, toOtherDir) > 0f) side = -side;

                // With query radius 1.5, a neighbour 0.75 away gives strength 1 - 0.5625 / 2.25 =
                // 0.75.
                avoidance += side * strength;
            }

            avoidance.y = 0f;

            // 과도한 회피는 제한
            if (avoidance.sqrMagnitude > 1f) {
                avoidance.Normalize();
            }

            return avoidance * _avoidanceStrength;
        }
    }
}
