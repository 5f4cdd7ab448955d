/*
 * Holds keyed decisions and, on each evaluation, scores every decision into a dictionary and a
 * parallel array. The array goes to the current strategy, and the chosen position is mapped back
 * to a key. Adding or removing a decision reallocates both buffers to the new count.
 */
using System;
using System.Collections.Generic;

namespace Modules.UtilityAI
{
    public sealed class UtilityAgent<TKey> : IUtilityAgent<TKey>
    {
        Dictionary<TKey, IDecision> _decisions = null!;
        Dictionary<TKey, Score> _scoreBuffer = null!;
        Score[] _spanBuffer = Array.Empty<Score>();
        int _scoreBufferCount;
        IStrategy _strategy = null!;

        public UtilityAgent(
            IStrategy strategy,
            IEnumerable<KeyValuePair<TKey, IDecision>> decisions)
        {
            SetStrategy(strategy);
            _decisions = new(decisions);
            OnUpdateDecisions();
        }

        /// <inheritdoc/>
        public void SetStrategy(IStrategy newStrategy)
            => _strategy = newStrategy;

        /// <inheritdoc/>
        public bool Evaluate(out TKey bestDecision)
        {
            bestDecision = default!;
            EvaluateDecisions();
            if (_strategy.SelectBest(_spanBuffer, _scoreBufferCount, out int bestIndex) is false)
                return false;

            // Array positions become keys by counting entries of _scoreBuffer, relying on it
            // enumerating in the order EvaluateDecisions added them.
            int index = 0;
            foreach (var kvp in _scoreBuffer)
            {
                if (index == bestIndex)
                {
                    bestDecision = kvp.Key;
                    return true;
                }

                ++index;
            }

            return false;
        }

        /// <inheritdoc/>
        public Dictionary<TKey, double> EvaluateScores()
        {
            var outValue = new Dictionary<TKey, double>();
            EvaluateDecisions();
            var span = _spanBuffer.AsSpan(0, _scoreBufferCount);
            foreach (var kvp in _scoreBuffer)
            {
                // Takes one array entry per dictionary entry, in fill order, and reports only
                // Value, not Weight.
                var score = span[0];
                outValue.Add(kvp.Key, score.Value);
                span = span.Slice(1);
            }

            return outValue;
        }

        /// <inheritdoc/>
        public void AddDecision(TKey key, IDecision decision)
        {
            // Dictionary.Add throws on a duplicate key before the buffers are resized.
            _decisions.Add(key, decision);
            OnUpdateDecisions();
        }

        /// <inheritdoc/>
        public bool DelDecision(TKey key)
        {
            var result = _decisions.Remove(key);
            // The buffers are resized even when the key was absent and nothing was removed.
            OnUpdateDecisions();
            return result;
        }

        void EvaluateDecisions()
        {
            _scoreBuffer.Clear();
            int index = 0;
            foreach (var kvp in _decisions)
            {
                // A rejected decision still takes a slot holding a default Score, whose Value and
                // Weight are both 0, which keeps positions aligned.
                if (kvp.Value.Evaluate(out var score) is false) score = default;
                _scoreBuffer.Add(kvp.Key, score);
                _spanBuffer[index++] = score;
            }
        }

        void OnUpdateDecisions()
        {
            int count = _decisions.Count;
            _scoreBuffer = new(count);
            _spanBuffer = new Score[count];
            _scoreBufferCount = count;
        }
    }
}
