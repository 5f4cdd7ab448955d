/*
 * Bell curve centred at offset.x, with _exponent setting its width. Slope scales the bell,
 * offset.y lifts it, and ClampedCurve clamps the result.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class NormalCurve : ClampedCurve
    {
        [SerializeField] private double _slope;
        [SerializeField] private double2 _offset;
        [SerializeField] private double _exponent;

        public NormalCurve(double slope, double2 offset, double exponent, double min = 0, double max = 1)
            : base(min, max)
        {
            _slope = slope;
            _offset = offset;
            _exponent = exponent;
        }

        protected override double EvaluateInternal(double value)
        {
            //https://en.wikipedia.org/wiki/Normal_distribution#Density_estimation
            var power = (value - _offset.x) * (value - _offset.x) * -(1d / (_exponent * _exponent * 2));

            // At x = offset.x the power is 0, so the peak equals slope divided by the constant
            // times _exponent, plus offset.y. A wider curve therefore has a lower peak.
            return _slope * (1 / (2.506628274631 * _exponent)) * math.exp(power) + _offset.y;
        }
    }
}
