/*
 * Inspector-creatable asset building a new RandomStrategy from its serialized threshold, which
 * filters on Value only.
 */
using UnityEngine;

namespace Modules.UtilityAI
{
    [CreateAssetMenu(menuName = "Modules/UtilityAI/Strategies/New RandomUtilityStrategy", fileName = "RandomUtilityStrategy")]
    public sealed class RandomUtilityStrategyAsset : UtilityStrategyAsset
    {
        [SerializeField] double _minThreshold = 0.0f;
        public override IStrategy Create(object? context)
            => new RandomStrategy(_minThreshold);
    }
}
