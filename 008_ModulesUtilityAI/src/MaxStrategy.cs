/*
 * Picks the index of the highest score that lies strictly above the threshold, and returns false
 * when no score does.
 */
using System;

namespace Modules.UtilityAI
{
    public sealed class MaxStrategy : IStrategy
    {
        public static readonly MaxStrategy Default = new MaxStrategy(0);

        private readonly double _minThreshold;

        public MaxStrategy(double minThreshold)
        {
            _minThreshold = minThreshold;
        }

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bestIndex = -1;
            var currentScore = _minThreshold;

            for (int i = 0; i < count; i++)
            {
                var score = buffer[i];

                // An equal score does not replace the current best, so among ties the first index
                // wins. With Default, whose threshold is 0, a zero score is never chosen.
                if (score <= currentScore)
                {
                    continue;
                }

                bestIndex = i;
                currentScore = score;
            }

            return bestIndex != -1;
        }
    }
}
