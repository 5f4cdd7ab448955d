/*
 * Picks the entry whose Value times Weight is strictly highest and also above a minimum threshold.
 */
using System;

namespace Modules.UtilityAI
{
    /// <summary>
    /// An agentStrategy that always selects the decision with the highest score.
    /// </summary>
    public sealed class MaxStrategy : IStrategy
    {
        public MaxStrategy(in double minThreshold = 0.0f) => _minThreshold = minThreshold;
        readonly double _minThreshold;

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bestIndex = 0;
            double maxValue = _minThreshold;
            bool ok = false;
            for (int i = 0; i < count; i++)
            {
                // Ties keep the earlier index, so threshold 0 with products 0.4, 0.4, 0.1 gives
                // index 0; if nothing exceeds the threshold, it returns false with index 0.
                if (maxValue >= buffer[i].Value * buffer[i].Weight) continue;
                maxValue = buffer[i].Value * buffer[i].Weight;
                bestIndex = i;
                ok = true;
            }

            return ok;
        }
    }
}
