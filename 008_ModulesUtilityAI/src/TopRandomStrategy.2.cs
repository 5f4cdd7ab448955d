/*
 * Keeps the topCount entries with the largest Value, ignoring Weight. A RandomStrategy then picks
 * uniformly among those whose Value exceeds the threshold, and the pick is mapped back to its
 * original index. Each call allocates its own set, arrays and RandomStrategy.
 */
using System;
using System.Collections.Generic;

namespace Modules.UtilityAI
{
    public sealed class TopRandomStrategy : IStrategy
    {
        public TopRandomStrategy(in int topCount,
            in double minThreshold = 0.0d)
            => (_topCount, _minThreshold) = (topCount, minThreshold);

        readonly int _topCount;
        readonly double _minThreshold;

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bestIndex = 0;
            int topCount = _topCount;
            // Tuples compare by Value and then by Index, so equal values at different indices stay
            // distinct and Min is the lowest value.
            SortedSet<(double Value, int Index)> topDecisions = new();
            for (var i = 0; i < count; i++)
            {
                var score = buffer[i];
                if (topCount > 0)
                {
                    topCount--;
                    topDecisions.Add((score.Value, i));
                    continue;
                }

                if (topDecisions.Count == 0)
                    continue;

                var min = topDecisions.Min;
                // Only a strictly larger value evicts the minimum, so topCount 2 with values 0.3,
                // 0.9, 0.5 ends with indices 2 and 1.
                if (score.Value <= min.Value)
                    continue;

                topDecisions.Remove(min);
                topDecisions.Add((score.Value, i));
            }

            var topScores = new Score[topDecisions.Count];
            var topIndices = new int[topDecisions.Count];
            int n = 0;
            foreach (var (_, index) in topDecisions)
            {
                topScores[n] = buffer[index];
                topIndices[n] = index;
                n++;
            }

            // A topCount of zero or less leaves the set empty, so this returns false.
            if (new RandomStrategy(_minThreshold).SelectBest(topScores, topScores.Length,
                    out int topIndex) is false)
                return false;

            bestIndex = topIndices[topIndex];
            return true;
        }
    }
}
