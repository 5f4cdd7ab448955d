/*
 * Hyperbola slope / (x + offset.x) + offset.y, clamped by ClampedCurve. The parameterless
 * constructor uses slope 1, zero offsets and the range 0 to 1.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class HyperbolicCurve : ClampedCurve
    {
        [SerializeField] private double _slope;
        [SerializeField] private double2 _offset;

        public HyperbolicCurve() : base(0, 1)
        {
            _slope = 1;
            _offset = double2.zero;
        }

        public HyperbolicCurve(double slope, double2 offset, double min = 0, double max = 1) : base(min, max)
        {
            _slope = slope;
            _offset = offset;
        }

        /// <summary>
        /// With slope 1 and zero offsets, x = 2 gives 0.5, and x = 0.5 gives 2, which is clamped to
        /// 1.
        /// </summary>
        protected override double EvaluateInternal(double value)
            => _slope / (value + _offset.x) + _offset.y;
    }
}
