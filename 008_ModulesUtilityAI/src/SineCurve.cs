using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class SineCurve : ClampedCurve
    {
        [SerializeField] private double _slope;
        [SerializeField] private double2 _offset;
        [SerializeField] private double _exponent;

        /// <summary>
        /// min and max have no defaults here, unlike the other clamped curves.
        /// </summary>
        public SineCurve(double slope, double2 offset, double exponent, double min, double max)
            : base(min, max)
        {
            _slope = slope;
            _offset = offset;
            _exponent = exponent;
        }

        protected override double EvaluateInternal(double value)
            => _exponent * math.sin(_slope * (value - _offset.x)) + _offset.y;
    }
}
