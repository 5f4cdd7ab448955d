/*
 * Straight line slope × (x - offset.x) + offset.y, clamped to the min and max range by
 * ClampedCurve.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class LinearCurve : ClampedCurve
    {
        /// <summary>
        /// Default is the identity on 0 to 1, and Invert computes 1 - x. For x = 0.25, Default
        /// gives 0.25 and Invert gives 0.75.
        /// </summary>
        public static readonly LinearCurve Default = new(1, double2.zero, 0, 1);
        public static readonly LinearCurve Invert = new(-1, new double2(0, 1), 0, 1);

        [SerializeField] private double _slope;
        [SerializeField] private double2 _offset;

        public LinearCurve() : base(0, 1)
        {
            _slope = 1.0d;
            _offset = double2.zero;
        }

        public LinearCurve(double slope, double2 offset, double min = 0, double max = 1) : base(min, max)
        {
            _slope = slope;
            _offset = offset;
        }

        public LinearCurve(double slope, double min = 0, double max = 1) : base(min, max)
        {
            _slope = slope;
            _offset = double2.zero;
        }

        /// <summary>
        /// Here offset.x is subtracted, so it shifts the line right. For example, slope 2 with
        /// offset (0.5, 0) gives 0 at x = 0.5 and 1 at x = 1.
        /// </summary>
        protected override double EvaluateInternal(double value) => _slope * (value - _offset.x) + _offset.y;
    }
}
