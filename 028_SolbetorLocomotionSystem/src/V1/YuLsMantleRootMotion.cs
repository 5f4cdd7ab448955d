using System;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;

namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Finds the ledge ahead and moves the motor onto it while the mantle clip plays: up to the
    /// ledge top at the snap speed, then forward by the clip's root motion.
    /// </summary>
    [Serializable]
    public class YuLsMantleRootMotion : YuLsBaseAnimatorComponent
    {
        [SerializeField] private float _minHeight = 0.25f;
        [SerializeField] private float _stepUpMaxHeight = 0.6f;
        [SerializeField] private float _lowMaxHeight = 1.2f;
        [SerializeField] private float _highMaxHeight = 2f;

        private YuLsMantleComponent Mantle => Owner.mantle;

        /// <summary>
        /// Casts down just in front of the capsule. A flat enough top between the min and max
        /// heights, with room for the capsule on it, sets the mantle type, forward and height.
        /// </summary>
        public bool CanMantle()
        {
            var m = Motor;
            var config = Mantle.mantleConfig;
            var up = m.CharacterUp;
            var forward = m.CharacterForward;
            var ahead = forward * (m.settings.capsuleRadius * 2f + config.rmCastFrontDistance);
            var origin = m.TransientPosition + ahead + up * _highMaxHeight;
            if (!Physics.Raycast(origin, -up, out var hit, _highMaxHeight, m.ColliderLayers, QueryTriggerInteraction.Ignore) ||
                Vector3.Angle(hit.normal, up) > config.rmAngleToSnap)
            {
                return false;
            }

            var height = Vector3.Dot(hit.point - m.TransientPosition, up);
            if (height < _minHeight || !m.Helper.Cast.IsFreeCapsuleBase(ahead + up * (height + m.CollisionOffsetCorrect)))
            {
                return false;
            }

            Mantle.MantleParams.MantleType = height <= _stepUpMaxHeight ? YuLsMantleType.MantleStepUp
                : height <= _lowMaxHeight ? YuLsMantleType.MantleLow
                : YuLsMantleType.MantleHigh;
            Mantle.MantleParams.RequestForward = forward;
            Mantle.MantleParams.SetMantlePositionAndHeight(hit.point.y, m);
            return true;
        }

        /// <summary>
        /// Collision is off meanwhile, so forward motion waits until the feet clear the ledge top.
        /// </summary>
        public override void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot)
        {
            var m = Motor;
            var p = Mantle.MantleParams;
            var up = m.CharacterUp;
            var position = m.TransientPosition;
            var topY = p.MantleWorldPositionY + m.CollisionOffsetCorrect;
            position.y = Mathf.MoveTowards(position.y, topY, Mantle.mantleConfig.rmSpeedToSnap * Time.deltaTime);
            if (position.y >= topY)
            {
                position += p.RequestForward * Mathf.Max(0f, Vector3.Dot(deltaPos, p.RequestForward));
            }

            var rotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(p.RequestForward, up), up);
            m.SetTransformPositionAndRotation(position, rotation);
        }
    }
}
