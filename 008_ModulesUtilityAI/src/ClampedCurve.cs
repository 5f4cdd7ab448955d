/*
 * Base for shaped curves. Subclasses compute the raw shape in EvaluateInternal, and Evaluate
 * clamps it to the serialized range from _min to _max.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public abstract class ClampedCurve : ICurve
    {
        [SerializeField] private double _min;
        [SerializeField] private double _max;

        protected ClampedCurve(double min, double max)
        {
            _min = min;
            _max = max;
        }

        /// <summary>
        /// With min 0 and max 1, a raw 1.4 becomes 1 and a raw -0.2 becomes 0.
        /// </summary>
        public double Evaluate(double value) => math.clamp(EvaluateInternal(value), _min, _max);
        protected abstract double EvaluateInternal(double value);
    }
}
