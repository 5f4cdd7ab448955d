/*
 * Chooses one keyed option per call. Evaluate scores every decision, keeps the ones that succeed
 * in a stack buffer together with their original positions, and lets the strategy pick among them.
 * The strategy's index refers to that compacted buffer, so it is mapped back to the decision list
 * before the key is returned. Decisions can be added or removed by key, and EvaluateScores and
 * DebugScores expose per-key scores. The non-generic subclass fixes the key type to string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Modules.UtilityAI
{
    public class UtilityAgent<TKey> : IUtilityAgent<TKey>
    {
        /// <summary>
        /// Kept in insertion order, which is also the order in which scores reach the strategy, so
        /// index-based tie breaking such as MaxStrategy's follows it. AddDecision keeps keys unique
        /// by linear search.
        /// </summary>
        private readonly List<KeyValuePair<TKey, IDecision>> _decisions;
        private IStrategy _strategy;

        public UtilityAgent(IStrategy strategy)
        {
            _strategy = strategy ?? throw new ArgumentNullException(nameof(strategy));
            _decisions = new List<KeyValuePair<TKey, IDecision>>();
        }

        public UtilityAgent(IStrategy strategy, IEnumerable<KeyValuePair<TKey, IDecision>> decisions)
        {
            _strategy = strategy ?? throw new ArgumentNullException(nameof(strategy));
            _decisions = new List<KeyValuePair<TKey, IDecision>>(decisions);
        }

        public UtilityAgent(IStrategy strategy, params (TKey key, IDecision value)[] decisions)
            : this(strategy, decisions.Select(it => new KeyValuePair<TKey, IDecision>(it.key, it.value)))
        {
        }

        public bool Evaluate(out TKey bestDecision)
        {
            bestDecision = default;
            var decisionsCount = _decisions.Count;

            // With no decisions there is nothing to score, and both stack allocations are skipped.
            if (decisionsCount == 0)
            {
                return false;
            }

            // Both buffers are sized for the case where every decision succeeds, but only the
            // first filledScoreBuffer entries get written.
            Span<Score> scoreBuffer = stackalloc Score[decisionsCount];
            Span<int> decisionBuffer = stackalloc int[decisionsCount];
            var filledScoreBuffer = 0;

            for (int i = 0; i < decisionsCount; i++)
            {
                if (!_decisions[i].Value.Evaluate(out var decisionScore))
                {
                    continue;
                }

                scoreBuffer[filledScoreBuffer] = decisionScore;
                // Records where each score came from. If decision 0 fails and decisions 1 and 2
                // succeed, the buffers hold [s1, s2] and [1, 2].
                decisionBuffer[filledScoreBuffer] = i;
                filledScoreBuffer++;
            }

            if (filledScoreBuffer == 0)
            {
                return false;
            }

            // The shown strategies read only the first filledScoreBuffer entries, so unwritten
            // slots are never considered.
            if (!_strategy.SelectBest(in scoreBuffer, in filledScoreBuffer, out var bestRelativeIndex))
            {
                return false;
            }

            // Continuing the example, relative index 1 maps back to decision 2.
            var bestAbsoluteIndex = decisionBuffer[bestRelativeIndex];
            bestDecision = _decisions[bestAbsoluteIndex].Key;
            return true;
        }

        public Dictionary<TKey, double> EvaluateScores()
        {
            var scores = new Dictionary<TKey, double>();

            // Decisions whose Evaluate returns false are left out, and a repeated key would make
            // Dictionary.Add throw.
            foreach (var (key, decision) in _decisions)
            {
                if (!decision.Evaluate(out var score))
                {
                    continue;
                }

                scores.Add(key, score);
            }

            return scores;
        }

        public void SetStrategy(IStrategy strategy)
            => _strategy = strategy ?? throw new ArgumentNullException(nameof(strategy));

        public void AddDecision(TKey key, IDecision decision)
        {
            for (int i = 0, count = _decisions.Count; i < count; i++)
            {
                // Keys are compared with EqualityComparer<TKey>.Default, and a repeated key throws
                // before anything is added.
                if (!s_keyComparer.Equals(_decisions[i].Key, key))
                {
                    continue;
                }

                throw new ArgumentException($"Decision with key {key} is already exists!");
            }

            _decisions.Add(new KeyValuePair<TKey, IDecision>(key, decision));
        }

        public bool DelDecision(TKey key)
        {
            for (int i = 0, count = _decisions.Count; i < count; i++)
            {
                var decision = _decisions[i];

                if (!s_keyComparer.Equals(decision.Key, key))
                {
                    continue;
                }

                _decisions.Remove(decision);
                return true;
            }

            // Returns false when no decision has the key. Otherwise only the first match is
            // removed.
            return false;
        }

        #region Builder

        #region Private members

        private static readonly EqualityComparer<TKey> s_keyComparer = EqualityComparer<TKey>.Default;

        #endregion Private members

        /// <summary>
        /// Collects decisions and a strategy. Unlike the agent's AddDecision, it does not reject
        /// repeated keys, and Build hands its list to the agent without copying it.
        /// </summary>
        public sealed class Builder
        {
            internal readonly List<KeyValuePair<TKey, IDecision>> decisions =
                new List<KeyValuePair<TKey, IDecision>>();

            internal IStrategy strategy;

            public Builder AddDecision(TKey key, IDecision decision)
            {
                decisions.Add(new KeyValuePair<TKey, IDecision>(key, decision));
                return this;
            }

            public Builder SetStrategy(IStrategy strategy)
            {
                this.strategy = strategy;
                return this;
            }

            public UtilityAgent<TKey> Build()
            {
                // Evaluate calls the strategy unconditionally, so one is required here, just as
                // the constructors require it through ArgumentNullException.
                if (strategy == null)
                {
                    throw new InvalidOperationException("Strategy must be set.");
                }

                return new(this);
            }
        }

        private UtilityAgent(Builder builder)
        {
            _decisions = builder.decisions;
            _strategy = builder.strategy;
        }

        #endregion Builder

        #region Debug

        /// <summary>
        /// Re-evaluates every decision on each read and includes all of them, using whatever score
        /// Evaluate wrote even when it returned false. Decision writes 0 in that case.
        /// </summary>
        public IReadOnlyDictionary<TKey, double> DebugScores
        {
            get
            {
                var scores = new Dictionary<TKey, double>();

                foreach (var (key, decision) in _decisions)
                {
                    decision.Evaluate(out var score);
                    scores.Add(key, score);
                }

                return scores;
            }
        }

        #endregion Debug
    }

    /// <summary>
    /// String-keyed agent whose constructors each forward to the generic base.
    /// </summary>
    public sealed class UtilityAgent : UtilityAgent<string>
    {
        public UtilityAgent(IStrategy strategy)
            : base(strategy)
        {
        }

        public UtilityAgent(IStrategy strategy, IEnumerable<KeyValuePair<string, IDecision>> decisions)
            : base(strategy, decisions)
        {
        }

        public UtilityAgent(IStrategy strategy, params (string key, IDecision value)[] decisions)
            : base(strategy, decisions)
        {
        }
    }
}
