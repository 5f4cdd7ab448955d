/*
 * Agent keyed by TKey that registers or removes decisions, swaps its picking strategy, and
 * evaluates either the best key or all scores.
 */
using System.Collections.Generic;

namespace Modules.UtilityAI
{
    public interface IUtilityAgent<TKey>
    {
        bool Evaluate(out TKey bestDecision);
        Dictionary<TKey, double> EvaluateScores();
        void SetStrategy(IStrategy strategy);
        void AddDecision(TKey key, IDecision decision);
        bool DelDecision(TKey key);
    }
}
