/*
 * Asset returning the shared stateless RandomWeightedStrategy.Default instead of creating a new
 * strategy.
 */
using UnityEngine;
namespace Modules.UtilityAI
{
    [CreateAssetMenu(menuName = "Modules/UtilityAI/Strategies/New RandomWeightedDecisionStrategy", fileName = "RandomWeightedDecisionStrategy")]
    public sealed class RandomWeightedUtilityStrategyAsset : UtilityStrategyAsset
    {
        public override IStrategy Create(object? context)
            => RandomWeightedStrategy.Default;
    }
}
