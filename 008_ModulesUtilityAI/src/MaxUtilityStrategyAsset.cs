/*
 * Inspector-creatable asset building a MaxStrategy from its serialized threshold, ignoring the
 * context.
 */
using UnityEngine;
namespace Modules.UtilityAI
{
    [CreateAssetMenu(menuName = "Modules/UtilityAI/Strategies/New MaxStrategyAsset", fileName = "MaxStrategyAsset")]
    public sealed class MaxUtilityStrategyAsset : UtilityStrategyAsset
    {
        [SerializeField] double _minThreshold = 0.0f;
        public override IStrategy Create(object? context)
            => new MaxStrategy(_minThreshold);
    }
}
