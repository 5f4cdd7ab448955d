/*
 * Scores one option by folding its considerations into a running score that starts at the weight.
 * Required considerations are applied first, in list order, and any failure aborts with score 0
 * and false. Optional considerations are then folded in only when they succeed. The reduce
 * function, such as the product or sum from ReduceFunctions, decides how each score combines, and
 * the nested Builder gathers the same inputs fluently.
 */
using System;
using System.Collections.Generic;

namespace Modules.UtilityAI
{
    public sealed class Decision : IDecision
    {
        private readonly List<IConsideration> _considerations;
        /// <summary>
        /// Stays null when one of the params or ReduceFunction constructors is used, and Evaluate
        /// checks for null before reading it.
        /// </summary>
        private readonly List<IConsideration> _optionalConsiderations;
        private readonly ReduceFunction _reduceFunction;

        /// <summary>
        /// Also seeds the fold. With Mul, a weight of 0 forces every result to 0; with Sum, every
        /// result is shifted by the weight.
        /// </summary>
        private double _weight;

        public double Weight
        {
            get => _weight;
            set => _weight = value;
        }

        public Decision(IEnumerable<IConsideration> considerations, IEnumerable<IConsideration> optionalConsiderations, double weight = 1.0d,
            ReduceFunctionType reduceFunction = ReduceFunctionType.Mul)
        {
            // The inputs are copied into new lists, so later changes to the caller's collections
            // do not reach this decision.
            _considerations = new List<IConsideration>(considerations);
            _optionalConsiderations = new List<IConsideration>(optionalConsiderations);
            _weight = weight;
            _reduceFunction = ReduceFunctions.Get(reduceFunction);
        }

        public Decision(params IConsideration[] considerations)
        {
            _reduceFunction = ReduceFunctions.Mul;
            _weight = 1.0d;
            _considerations = new List<IConsideration>(considerations);
        }

        public Decision(double weight = 1.0d, params IConsideration[] considerations)
        {
            _reduceFunction = ReduceFunctions.Mul;
            _weight = weight;
            _considerations = new List<IConsideration>(considerations);
        }

        public Decision(ReduceFunction reduceFunction, double weight = 1.0d)
        {
            _reduceFunction = reduceFunction ?? throw new ArgumentNullException(nameof(reduceFunction));
            _weight = weight;
            _considerations = new List<IConsideration>();
        }

        public Decision(ReduceFunction reduceFunction, double weight = 1.0d, params IConsideration[] considerations)
        {
            _reduceFunction = reduceFunction ?? throw new ArgumentNullException(nameof(reduceFunction));
            _weight = weight;
            _considerations = new List<IConsideration>(considerations);
        }

        public Decision(ReduceFunction reduceFunction, double weight, IEnumerable<IConsideration> considerations)
        {
            _reduceFunction = reduceFunction ?? throw new ArgumentNullException(nameof(reduceFunction));
            _weight = weight;
            _considerations = new List<IConsideration>(considerations);
        }

        public bool Evaluate(out Score resultScore)
        {
            // Example with Mul and weight 2: required scores 0.5 and 0.8 give 2 × 0.5 × 0.8 = 0.8.
            // With Sum the same inputs give 3.3.
            resultScore = _weight;

            for (int i = 0, count = _considerations.Count; i < count; i++)
            {
                if (!_considerations[i].Evaluate(out var considerationScore))
                {
                    // One failing required consideration vetoes the whole decision and discards
                    // whatever was reduced so far.
                    resultScore = 0;
                    return false;
                }

                resultScore = _reduceFunction(resultScore, considerationScore);
            }

            if (_optionalConsiderations != null)
            {
                for (int i = 0, count = _optionalConsiderations.Count; i < count; i++)
                {
                    if (!_optionalConsiderations[i].Evaluate(out var considerationScore))
                    {
                        // A failed optional consideration is skipped and leaves the running score
                        // untouched.
                        continue;
                    }

                    resultScore = _reduceFunction(resultScore, considerationScore);
                }
            }

            return true;
        }

        #region Builder
        
        /// <summary>
        /// Collects considerations, the reduce type and the weight. Build hands these same lists to
        /// the decision without copying them, so adding to the builder after Build also changes
        /// decisions already built.
        /// </summary>
        public sealed class Builder
        {
            internal readonly List<IConsideration> considerations = new List<IConsideration>();
            internal readonly List<IConsideration> optionalConsiderations = new List<IConsideration>();
            /// <summary>
            /// Holds the enum's default value until SetReduceFunction is called. Build passes it to
            /// ReduceFunctions.Get, which throws for any value it does not handle.
            /// </summary>
            internal ReduceFunctionType reduceFunction;
            /// <summary>
            /// Starts at 0 until SetWeight is called, whereas the constructors default the weight
            /// to 1.
            /// </summary>
            internal double weight;
            
            public Builder AddConsideration(IConsideration consideration)
            {
                considerations.Add(consideration);
                return this;
            }
            
            public Builder AddOptionalConsideration(IConsideration consideration)
            {
                optionalConsiderations.Add(consideration);
                return this;
            }
            
            public Builder SetReduceFunction(ReduceFunctionType reduceFunction)
            {
                this.reduceFunction = reduceFunction;
                return this;
            }
            
            public Builder SetWeight(double weight)
            {
                this.weight = weight;
                return this;
            }
            
            public Decision Build()
                => new Decision(this);
        }
        
        private Decision(Builder builder)
        {
            _considerations = builder.considerations;
            _optionalConsiderations = builder.optionalConsiderations;
            // Resolving the type here makes an unhandled ReduceFunctionType throw at Build time
            // rather than during evaluation.
            _reduceFunction = ReduceFunctions.Get(builder.reduceFunction);
            _weight = builder.weight;
        }
        
        #endregion Builder
    }
}
