/*
 * Asset building a TopRandomStrategy from its serialized top count, default 3, and its threshold,
 * ignoring the context.
 */
using UnityEngine;

namespace Modules.UtilityAI
{
    [CreateAssetMenu(menuName = "Modules/UtilityAI/Strategies/New TopRandomUtilityStrategy", fileName = "TopRandomUtilityStrategy")]
    public sealed class TopRandomUtilityStrategyAsset : UtilityStrategyAsset
    {
        [SerializeField] double _minThreshold;
        [SerializeField] int _topCount = 3;
        public override IStrategy Create(object? context)
            => new TopRandomStrategy(_topCount, _minThreshold);
    }
}
