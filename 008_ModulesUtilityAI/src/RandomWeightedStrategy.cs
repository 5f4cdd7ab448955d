/*
 * Roulette-wheel selection: each index is chosen with probability proportional to its score, so a
 * zero score is never picked.
 */
using System;
using UnityEngine;

namespace Modules.UtilityAI
{
    public sealed class RandomWeightedStrategy : IStrategy
    {
        public static readonly RandomWeightedStrategy Default = new();

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bestIndex = -1;

            var sum = 0d;

            for (var i = 0; i < count; i++)
            {
                sum += buffer[i];
            }

            // A total of zero means every score is 0, which leaves nothing to choose.
            if (sum == 0)
            {
                return false;
            }

            var random = UnityEngine.Random.Range(0f, (float)sum);

            var stub = 0d;

            // Example: scores [1, 3] give sum 4. With random 2.5, the running total 1 is not above
            // 2.5, then 4 is, so index 1 is chosen.
            for (var i = 0; i < count; i++)
            {
                stub += buffer[i];

                if (stub <= random)
                    continue;

                bestIndex = i;
                return true;
            }

            return false;
        }
    }
}
