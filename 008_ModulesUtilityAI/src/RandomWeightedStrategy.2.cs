/*
 * Picks an index at random, with probability proportional to Value times Weight. One pass sums the
 * products and a float draw lands in that range; a second pass returns the first index whose
 * running sum exceeds the draw.
 */
using System;

namespace Modules.UtilityAI
{
    public sealed class RandomWeightedStrategy : IStrategy
    {
        public static readonly RandomWeightedStrategy Default = new();

        public bool SelectBest(in Span<Score> buffer, in int count, out int bestIndex)
        {
            bool ok = false;
            bestIndex = 0;
            double total = 0;
            for (int i = 0; i < count; i++)
                total += buffer[i].Value * buffer[i].Weight;

            // 何もスコアがない場合,選択できないので
            // 重み付けランダムにならない
            if (total == 0)
                return ok;
            // ランダム値を生成
            var random = UnityEngine.Random.Range(0f, (float)total);

            // スコア分布に基づく決定選択
            total = 0;
            ok = true;
            for (int i = 0; i < count; i++)
            {
                total += buffer[i].Value * buffer[i].Weight;
                // With products 0.2, 0.6, 0.2 and a draw of 0.5, the running sums are 0.2 and then
                // 0.8, so index 1 is chosen.
                if (random >= total) continue;
                bestIndex = i;
                break;
            }

            return ok;
        }
    }
}
