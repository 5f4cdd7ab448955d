/*
 * Adapts a ValueFunction delegate into a consideration, so the input value can come from a lambda
 * instead of a subclass. AbstractConsideration still applies the curve.
 */
using System;

namespace Modules.UtilityAI
{
    public sealed class BaseConsideration : AbstractConsideration
    {
        private readonly ValueFunction _valueFunction;

        public BaseConsideration(ICurve curve, ValueFunction valueFunction)
            : base(curve)
        {
            _valueFunction = valueFunction ?? throw new ArgumentNullException(nameof(valueFunction));
        }

        protected internal override bool TryGetValue(out double value) => _valueFunction.Invoke(out value);
    }
}
