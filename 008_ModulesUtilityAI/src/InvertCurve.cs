/*
 * Flips another curve as 1 - f(x) without clamping, so an inner result of 0.2 becomes 0.8.
 */
using UnityEngine;

namespace Modules.UtilityAI
{
    public sealed class InvertCurve : ICurve
    {
        private readonly ICurve _origin;

        public InvertCurve(ICurve origin)
        {
            _origin = origin;
        }

        public double Evaluate(double value) => 1 - _origin.Evaluate(value);
    }
}
