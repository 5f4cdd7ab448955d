/*
 * Picks uniformly among all scores at or above the threshold, ignoring how high each one is.
 * Returns false when no score passes.
 */
using System;
using UnityEngine;

namespace Modules.UtilityAI
{
    public sealed class RandomStrategy : IStrategy
    {
        public static readonly RandomStrategy Default = new RandomStrategy(0);

        private readonly double _minThreshold;

        public RandomStrategy(double minThreshold)
        {
            _minThreshold = minThreshold;
        }

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bestIndex = -1;

            // Stage 1: Filter
            Span<int> passing = stackalloc int[count];
            // Indices of passing scores go into a stack buffer sized for the case where every
            // entry passes.
            var passingCount = 0;

            for (int i = 0; i < count; i++)
            {
                // The threshold is inclusive, unlike in MaxStrategy, so with Default a score of
                // exactly 0 can still be picked.
                if (buffer[i] < _minThreshold)
                    continue;

                passing[passingCount++] = i;
            }

            // Random.Range with int arguments excludes its upper bound, so the pick below stays
            // within 0 to passingCount - 1. That is why an empty set has to be rejected first.
            if (passingCount == 0)
            {
                return false;
            }

            // Stage 2: Random
            bestIndex = passing[UnityEngine.Random.Range(0, passingCount)];
            return true;
        }
    }
}
