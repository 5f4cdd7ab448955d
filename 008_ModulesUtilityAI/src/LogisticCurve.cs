/*
 * S-shaped curve: _exponent scales a logistic of slope × (x + offset.x), offset.y lifts the
 * result, and ClampedCurve clamps it.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class LogisticCurve : ClampedCurve
    {
        [SerializeField] private double _slope;
        [SerializeField] private double2 _offset;
        [SerializeField] private double _exponent;

        public LogisticCurve(double slope, double2 offset, double exponent, double min = 0, double max = 1)
            : base(min, max)
        {
            _slope = slope;
            _offset = offset;
            _exponent = exponent;
        }

        /// <summary>
        /// With slope 1, zero offsets and exponent 1, x = 0 gives 0.5. Larger slopes sharpen the
        /// step around x = -offset.x.
        /// </summary>
        protected override double EvaluateInternal(double value)
            => _exponent * (1 / (1 + math.exp(-1 * _slope * (value + _offset.x)))) + _offset.y;
    }
}
