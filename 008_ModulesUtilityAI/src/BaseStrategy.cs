/*
 * Wraps a UtilityStrategyFunction delegate as an IStrategy, passing the score buffer, the count of
 * filled entries and the out index straight through.
 */
using System;

namespace Modules.UtilityAI
{
    public sealed class BaseStrategy : IStrategy
    {
        private readonly UtilityStrategyFunction _strategyFunction;

        public BaseStrategy(UtilityStrategyFunction strategyFunction)
        {
            _strategyFunction = strategyFunction ?? throw new ArgumentNullException(nameof(strategyFunction));
        }

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
            => _strategyFunction.Invoke(buffer, count, out bestIndex);
    }
}
