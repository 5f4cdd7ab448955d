/*
 * Curve that ignores its input and returns the serialized _value, unclamped, so any consideration
 * built on it scores the same whatever its input.
 */
using System;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class ConstCurve : ICurve
    {
        [SerializeField] private double _value;

        public ConstCurve(double value)
        {
            _value = value;
        }

        public double Evaluate(double value)
        {
            return _value;
        }
    }
}
