/*
 * Scales another curve's output by a float weight without clamping, so a weight of 0.5 turns 0.8
 * into 0.4.
 */
using UnityEngine;

namespace Modules.UtilityAI
{
    public sealed class MultipliedCurve : ICurve
    {
        private readonly ICurve _origin;
        private readonly float _weight;

        public MultipliedCurve(ICurve origin, float weight)
        {
            _origin = origin;
            _weight = weight;
        }

        public double Evaluate(double value) => _weight * _origin.Evaluate(value);
    }
}
