/*
 * Picks an index among the first count scores; false means none.
 */
using System;

namespace Modules.UtilityAI
{
    public interface IStrategy
    {
        bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex);
    }
}
