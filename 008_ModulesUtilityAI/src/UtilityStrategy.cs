/*
 * Function form with the same shape as IStrategy.SelectBest.
 */
using System;

namespace Modules.UtilityAI
{
    public delegate bool UtilityStrategyFunction(in Span<Score> buffer, in int count,
        out int value);
}
