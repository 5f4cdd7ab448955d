/*
 * Evaluates a Unity AnimationCurve at the input narrowed to float. Nothing clamps the result
 * beyond what the curve itself returns.
 */
using System;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class CustomCurve : ICurve
    {
        [SerializeField] private AnimationCurve _curve;

        public CustomCurve(AnimationCurve curve)
        {
            _curve = curve;
        }

        public double Evaluate(double value)
        {
            return _curve.Evaluate((float)value);
        }
    }
}
