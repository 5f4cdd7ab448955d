/*
 * Stores a weight, a reduction mode and two lists of consideration assets. On Create it builds
 * each consideration with the given context and wraps them in a new Decision.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UtilityAI
{
    [CreateAssetMenu(menuName = "Modules/UtilityAI/New Decision",
        fileName = "Decision")]
    public sealed class DecisionAsset : ScriptableObject
    {
        /// <summary>
        /// The inspector slider keeps the weight in 0 to 1, and Decision multiplies its final value
        /// by it.
        /// </summary>
        [Range(0.0f, 1.0f), SerializeField] double _weight = 1.0d;
        [SerializeField] ReduceFunctionType _reduceFunction;
        [Header("Considerations")]
        [SerializeField] ConsiderationAsset[] _considerations;
        [SerializeField] ConsiderationAsset[] _optionalConsiderations;

        public IDecision Create(object? context)
        {
            var considerations = CreateConsiderations(_considerations, context);
            var optional = CreateConsiderations(_optionalConsiderations, context);
            return new Decision(considerations, optional, _weight, _reduceFunction);
        }

        IEnumerable<IConsideration> CreateConsiderations(
            IReadOnlyList<ConsiderationAsset> assets, object? context)
        {
            int count = assets.Count;
            var consideration = new IConsideration[count];
            // The result has one consideration per asset, in asset order, all given the same
            // context.
            for (int i = 0; i < count; i++) consideration[i] = assets[i].Create(context);
            return consideration;
        }
    }
}
