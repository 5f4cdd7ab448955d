/*
 * Scores one decision. Its required considerations are multiplied together, and any one of them
 * can reject the whole decision. The optional considerations that succeed are then folded in
 * through the chosen reduction. Optional results are staged in per-instance buffers that each call
 * overwrites, their weights are shared out by how many succeeded, and the final value is scaled by
 * Weight.
 */
using System;
using System.Collections.Generic;
using Unity.Mathematics;

namespace Modules.UtilityAI
{
    /// <summary>
    /// Per-call status of an optional consideration; slots that are never written stay None and are
    /// ignored.
    /// </summary>
    enum ScoreState
    {
        None, Evaluated, Rejected,
    }

    public sealed class Decision : IDecision
    {
        readonly IConsideration[] _considerations;
        readonly IConsideration[] _optionalConsiderations;
        readonly ReduceFunction _reduceFunc;
        /// <summary>
        /// Slot i holds the state of optional consideration i and _scoreBuffer slot i+1 holds its
        /// score, while _scoreBuffer slot 0 is the fixed starting score.
        /// </summary>
        readonly ScoreState[] _scoreState;
        readonly Score[] _scoreBuffer;

        /// <inheritdoc/>
        public double Weight { get; set; }

        public Decision(in IEnumerable<IConsideration> considerations,
            in IEnumerable<IConsideration> optionalConsiderations,
            in double weight = 1.0f,
            in ReduceFunctionType reduceFunction = ReduceFunctionType.Mul)
        {
            _considerations = new List<IConsideration>(considerations).ToArray();
            _optionalConsiderations = new List<IConsideration>(optionalConsiderations).ToArray();
            Weight = weight;

            _reduceFunc = reduceFunction switch
            {
                ReduceFunctionType.Mul => ReduceMut,
                ReduceFunctionType.Sum => ReduceAdd,
                _ => throw new ArgumentOutOfRangeException(nameof(reduceFunction))
            };
            // Slot 0 keeps Score(1.0), with Value 1 and Weight 1, across calls, because Evaluate
            // writes only from slot 1 upward.
            const double initialReduceValue = 1.0d;
            var length = _considerations.Length + _optionalConsiderations.Length;
            _scoreState = new ScoreState[length];
            _scoreBuffer = new Score[length];
            _scoreBuffer[0] = new Score(initialReduceValue);
        }

        static Score ReduceMut(Score a, Score b) => new(a.Value * b.Value);

        static Score ReduceAdd(Score a, Score b) => new(a.Value + b.Value);

        /// <inheritdoc/>
        public bool Evaluate(out Score resultScore)
        {
            resultScore = new Score(1.0d);
            if (_considerations.Length == 0
                && _optionalConsiderations.Length == 0)
                return false;

            bool isValid = false;
            // 必須軸の評価
            foreach (var consideration in _considerations)
            {
                // One failing required consideration rejects the decision, and because values and
                // weights multiply, a single score of 0 zeroes the product.
                if (consideration.Evaluate(out var score) == false) return false;
                resultScore.Value *= score.Value;
                resultScore.Weight *= score.Weight;
                isValid = true;
            }

            // 軸がない場合,必須軸のみなので必要ない
            if (_considerations.Length == 0 == false)
            {
                // The optional pass runs only when there is at least one required consideration,
                // so a decision with only optional ones returns false.
                if (_scoreBuffer.Length == 0 == false)
                {
                    for (int i = 0; i < _optionalConsiderations.Length; i++)
                    {
                        var consideration = _optionalConsiderations[i];
                        _scoreState[i] = consideration.Evaluate(out var s)
                            ? ScoreState.Evaluated
                            : ScoreState.Rejected;
                        _scoreBuffer[i + 1] = s;
                    }

                    // 任意軸反映数がある場合,
                    // スコア計算に任意定数の影響を反映させる
                    double count = 1.0d;
                    // count ends as Weight times the number of evaluated optionals, or stays 1.0
                    // when none evaluated; for example, Weight 1.0 with three evaluated gives
                    // count 3.
                    foreach (var state in _scoreState)
                    {
                        if (state is not ScoreState.Evaluated) continue;
                        if (count == 1.0d) count = 0.0d;
                        count += Weight;
                    }

                    // Each evaluated optional's weight is multiplied by Weight / count, a third in
                    // that example, and this scaling is skipped whenever count is exactly 1.0.
                    if (count is not 1.0d)
                        for (int i = 1; i < _scoreBuffer.Length; i++)
                        {
                            var state = _scoreState[i - 1];
                            if (state is not ScoreState.Evaluated) continue;
                            var score = _scoreBuffer[i];
                            score.Weight *= Weight / count;
                            _scoreBuffer[i] = score;
                        }

                    // 全ての任意軸を反映させる
                    for (int i = 0; i <= _optionalConsiderations.Length; i++)
                    {
                        // Index 0 is the fixed starting score, which leaves the value unchanged
                        // under Mul but adds 1.0 under Sum; later indices take only evaluated
                        // optionals.
                        if (i > 0 && _scoreState[i - 1] is not ScoreState.Evaluated) continue;
                        var s = _scoreBuffer[i];
                        resultScore.Value = _reduceFunc(resultScore, s).Value;
                        resultScore.Weight *= s.Weight;
                    }
                }
            }

            resultScore.Value *= Weight;
            return isValid;
        }
    }
}
