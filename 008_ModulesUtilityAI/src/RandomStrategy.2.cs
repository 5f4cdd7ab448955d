using System;

namespace Modules.UtilityAI
{
    public sealed class RandomStrategy : IStrategy
    {
        public RandomStrategy(in double minThreshold = 0.0f) => _minThreshold = minThreshold;
        readonly double _minThreshold;

        /// <summary>
        /// Returns false unless at least one score is strictly above the threshold.
        /// </summary>
        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bestIndex = 0;
            bool ok = false;
            int i = 0, n = 0;
            for (; i < count; i++)
            {
                if (_minThreshold >= buffer[i].Value)
                    continue;

                // The int overload of Random.Range excludes its upper bound; each eligible entry
                // replaces the pick with probability 1/n, so the choice is uniform.
                if (UnityEngine.Random.Range(0, ++n) == 0) bestIndex = i;
                ok = true;
            }

            return ok;
        }
    }
}
