/*
 * Maps ReduceFunctionType to the shared delegates that Decision uses to fold scores. An enum value
 * without a case throws ArgumentOutOfRangeException.
 */
using System;

namespace Modules.UtilityAI
{
    public static class ReduceFunctions
    {
        public static ReduceFunction Get(ReduceFunctionType type) =>
            type switch
            {
                ReduceFunctionType.Mul => Mul,
                ReduceFunctionType.Sum => Sum,
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
            };

        /// <summary>
        /// Folding 0.5 and 0.8 gives 0.4 with Mul and 1.3 with Sum.
        /// </summary>
        public static readonly ReduceFunction Mul = (a, b) => a * b;
        public static readonly ReduceFunction Sum = (a, b) => a + b;
    }
}
