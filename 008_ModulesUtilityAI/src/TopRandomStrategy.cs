/*
 * Picks uniformly among the best few scores. Entries at or above the threshold are paired with
 * their indices, sorted highest first, and one of the first topCount is chosen at random. The
 * candidate list comes from Unity's CollectionPool and is released on both exits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Pool;

namespace Modules.UtilityAI
{
    public sealed class TopRandomStrategy : IStrategy
    {
        public static readonly TopRandomStrategy Default = new TopRandomStrategy(3);

        private readonly double _minThreshold;
        private readonly int _topCount;

        public TopRandomStrategy(int topCount, double minThreshold = 0)
        {
            // topCount must be at least 1; otherwise the random range below would be empty.
            if (topCount <= 0)
            {
                throw new ArgumentException($"{nameof(topCount)} must be positive! Actual: {topCount}");
            }

            _topCount = topCount;
            _minThreshold = minThreshold;
        }

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bestIndex = -1;

            // Collect all satisfying scores
            var candidates = CollectionPool<List<KeyValuePair<Score, int>>, KeyValuePair<Score, int>>.Get();
            
            for (var i = 0; i < count; i++)
            {
                var score = buffer[i];
                // The threshold is inclusive, so a score equal to it stays a candidate.
                if (score < _minThreshold)
                    continue;

                candidates.Add(new KeyValuePair<Score, int>(score, i));
            }

            var candCount = candidates.Count;
            
            if (candCount == 0)
            {
                // The pooled list goes back to the pool on this early exit as well.
                CollectionPool<List<KeyValuePair<Score, int>>, KeyValuePair<Score, int>>.Release(candidates);
                return false;
            }

            // Sort by value
            candidates.Sort(ComparePairs);

            // Select
            var range = Math.Min(_topCount, candCount);
            // Example: topCount 3 with five candidates gives range 3, and the int Random.Range
            // excludes its upper bound, so one of the three highest is picked.
            var random = UnityEngine.Random.Range(0, range);

            bestIndex = candidates[random].Value;

            // Release
            CollectionPool<List<KeyValuePair<Score, int>>, KeyValuePair<Score, int>>.Release(candidates);
            return true;
        }

        /// <summary>
        /// Compares y with x to sort in descending order. List.Sort is unstable, so tied scores may
        /// end up in any order.
        /// </summary>
        private static int ComparePairs(KeyValuePair<Score, int> x, KeyValuePair<Score, int> y)
            => y.Key.CompareTo(x.Key);
    }
}
