/*
 * Logit curve: takes the log-odds of x + offset.x, scales by slope, adds offset.y, divides by
 * _exponent and then clamps.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class QuantileCurve : ClampedCurve
    {
        [SerializeField] private double _slope;
        [SerializeField] private double2 _offset;
        [SerializeField] private double _exponent;

        public QuantileCurve(double slope, double2 offset, double exponent, double min = 0, double max = 1)
            : base(min, max)
        {
            _slope = slope;
            _offset = offset;
            _exponent = exponent;
        }

        /// <summary>
        /// With slope 1, zero offsets and exponent 1, x = 0.5 gives 0, and x = 0.75 gives ln 3 ≈
        /// 1.10, which is clamped to 1.
        /// </summary>
        protected override double EvaluateInternal(double value)
            => (_slope * math.log((value + _offset.x) / (1 - (value + _offset.x))) + _offset.y) / _exponent;
    }
}
