/*
 * Serializable config that turns each key and DecisionAsset pair into a created decision. It then
 * builds the strategy from its asset and passes both to a new UtilityAgent, forwarding the same
 * context to every Create call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UtilityAI
{
    [Serializable]
    public sealed class UtilityAgentAsset<TKey>
    {
        [SerializeField] UtilityStrategyAsset _strategy = null!;

        [Serializable]
        struct DecisionInfo
        {
            public TKey key;
            public DecisionAsset asset;
        }

        [SerializeField] DecisionInfo[] _decisions = null!;

        public IUtilityAgent<TKey> Create(object? context)
        {
            int count = _decisions.Length;
            var decisions = new KeyValuePair<TKey, IDecision>[count];
            for (int i = 0; i < count; i++)
            {
                var info = _decisions[i];
                var key = info.key;
                var decision = info.asset.Create(context);
                decisions[i] = new(key, decision);
            }

            return new UtilityAgent<TKey>(_strategy.Create(context), decisions);
        }
    }
}
