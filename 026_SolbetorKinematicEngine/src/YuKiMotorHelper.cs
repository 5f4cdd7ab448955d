using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// Queries around a motor for the locomotion system: free-space checks of the capsule, sample
    /// points along a line, and turning toward a direction.
    /// </summary>
    public class YuKiMotorHelper
    {
        public struct YuKiSamplePoint
        {
            public Vector3 Position;
            public float Distance;
        }

        /// <summary>Free-space checks of the motor's capsule, at its current size, offset from its pose.</summary>
        public class YuKiCast
        {
            private readonly YuKiMotor _motor;
            private readonly Collider[] _overlaps = new Collider[8];

            public YuKiCast(YuKiMotor motor) => _motor = motor;

            public bool IsFreeCapsuleBase(Vector3 offset) =>
                _motor.CharacterOverlap(_motor.TransientPosition + offset, _motor.TransientRotation, _overlaps,
                    _motor.ColliderLayers, QueryTriggerInteraction.Ignore) == 0;

            /// <summary>As IsFreeCapsuleBase, also pushed one capsule diameter along CharacterForward.</summary>
            public bool IsFreeCapsuleForward(Vector3 offset) =>
                IsFreeCapsuleBase(offset + _motor.CharacterForward * (_motor.Capsule.radius * 2f));
        }

        public YuKiCast Cast { get; }

        public YuKiMotorHelper(YuKiMotor motor) => Cast = new YuKiCast(motor);

        /// <summary>Points from start along dir, every precision (at least one step) up to length; the first is start.</summary>
        public List<YuKiSamplePoint> GenerateSamplePoints(Vector3 start, Vector3 dir, float length, float precision)
        {
            var steps = Mathf.Max(1, Mathf.CeilToInt(length / Mathf.Max(precision, 1e-4f)));
            var points = new List<YuKiSamplePoint>(steps + 1);
            var direction = dir.normalized;
            for (var i = 0; i <= steps; i++)
            {
                var distance = length * i / steps;
                points.Add(new YuKiSamplePoint { Position = start + direction * distance, Distance = distance });
            }

            return points;
        }

        /// <summary>Turns rotation toward the planar direction by 1 - exp(-sharpness * deltaTime); a zero direction leaves it.</summary>
        public Quaternion AnimatorRotateToDirection(Quaternion rotation, Vector3 direction, float sharpness, float deltaTime)
        {
            var up = rotation * Vector3.up;
            var planar = Vector3.ProjectOnPlane(direction, up);
            if (planar.sqrMagnitude < 1e-8f)
            {
                return rotation;
            }

            return Quaternion.Slerp(rotation, Quaternion.LookRotation(planar.normalized, up), 1f - Mathf.Exp(-sharpness * deltaTime));
        }
    }
}
