/*
 * Turns a raw input into a score. A subclass supplies the value through TryGetValue, and the curve
 * given to the constructor maps that value to the result.
 */
using System;

namespace Modules.UtilityAI
{
    public abstract class AbstractConsideration : IConsideration
    {
        private readonly ICurve _curve;

        public bool Evaluate(out Score score)
        {
            if (!TryGetValue(out var value))
            {
                score = 0;
                return false;
            }

            // Assigning the curve's double result to Score clamps anything negative to 0, while
            // large values are kept as they are.
            score = _curve.Evaluate(value);
            return true;
        }

        protected internal abstract bool TryGetValue(out double value);

        protected AbstractConsideration(ICurve curve)
        {
            _curve = curve ?? throw new ArgumentNullException(nameof(curve));
        }
    }
}
