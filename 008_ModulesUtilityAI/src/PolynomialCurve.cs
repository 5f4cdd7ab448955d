/*
 * Power curve slope × (x - offset.x)^exponent + offset.y, clamped by ClampedCurve. Unlike the
 * other curves, its constructors take exponent before offset.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class PolynomialCurve : ClampedCurve
    {
        [SerializeField] private double _slope;
        [SerializeField] private double2 _offset;
        [SerializeField] private double _exponent;

        public PolynomialCurve(double slope, double exponent, double2 offset, double min = 0, double max = 1)
            : base(min, max)
        {
            _slope = slope;
            _offset = offset;
            _exponent = exponent;
        }

        public PolynomialCurve(double slope, double exponent, double min = 0, double max = 1) : base(min, max)
        {
            _slope = slope;
            _exponent = exponent;
            _offset = double2.zero;
        }

        /// <summary>
        /// With slope 1 and zero offsets, exponent 2 turns x = 0.5 into 0.25, while exponent 0.5
        /// turns it into about 0.707.
        /// </summary>
        protected override double EvaluateInternal(double value)
            => _slope * math.pow(value - _offset.x, _exponent) + _offset.y;
    }
}
