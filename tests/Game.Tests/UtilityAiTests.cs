/*
 * Tests the utility AI module. It builds an agent from an agent asset filled the way the inspector
 * would fill it, and checks decision scoring with multiply and sum reductions. It also checks that
 * a decision with a failing consideration is left out, and that the max strategy makes no choice
 * when every score is zero. Asset fields are set by name through Engine.Set, and the non-public
 * DecisionInfo type is reached through reflection.
 */
using System;
using System.Collections.Generic;
using Modules.UtilityAI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UtilityAiTests
    {
        /// <summary>
        /// Context the considerations read; the test changes Hunger between evaluations.
        /// </summary>
        public sealed class Creature
        {
            public double Hunger;
        }

        /// <summary>What game code writes: a consideration asset reading its context through a curve.</summary>
        public sealed class HungerConsideration : ConsiderationAsset<Creature>
        {
            /// <summary>
            /// The closure captures the context, so each evaluation reads Hunger as it is at that
            /// moment, and the consideration always reports that it applies.
            /// </summary>
            public override IConsideration Create(Creature context) =>
                new BaseConsideration(LinearCurve.Default, (out double value) =>
                {
                    value = context.Hunger;
                    return true;
                });
        }

        /// <summary>
        /// Fills the weight and the consideration list of a new decision asset by field name.
        /// </summary>
        private static DecisionAsset DecisionAsset(double weight, params ConsiderationAsset[] considerations)
        {
            var asset = ScriptableObject.CreateInstance<DecisionAsset>();
            Engine.Set(asset, "_weight", weight);
            Engine.Set(asset, "_considerations", considerations);
            return asset;
        }

        /// <summary>The agent asset as the inspector fills it: a max strategy, "Eat" by hunger, a constant "Idle".</summary>
        private static UtilityAgentAsset<string> AgentAsset()
        {
            var agent = new UtilityAgentAsset<string>();
            Engine.Set(agent, "_strategy", ScriptableObject.CreateInstance<MaxUtilityStrategyAsset>());
            // DecisionInfo is a non-public nested generic type, so it is found by reflection and
            // closed over string to match the agent's key type.
            var infoType = typeof(UtilityAgentAsset<string>).GetNestedType("DecisionInfo", System.Reflection.BindingFlags.NonPublic)!
                .MakeGenericType(typeof(string));
            // The _decisions field takes a typed array of that closed type, sized here for the two
            // entries.
            var decisions = Array.CreateInstance(infoType, 2);
            var entries = new (string Key, DecisionAsset Asset)[]
            {
                ("Eat", DecisionAsset(1, ScriptableObject.CreateInstance<HungerConsideration>())),
                ("Idle", DecisionAsset(0.3))
            };
            for (var i = 0; i < entries.Length; i++)
            {
                var info = Activator.CreateInstance(infoType);
                Engine.Set(info, "key", entries[i].Key);
                Engine.Set(info, "asset", entries[i].Asset);
                decisions.SetValue(info, i);
            }

            Engine.Set(agent, "_decisions", decisions);
            return agent;
        }

        [Fact]
        public void AgentBuiltFromAssetsPicksEatWhenHungryAndIdleWhenFed()
        {
            Engine.Fresh();
            // With the default linear curve, Eat scores 1 × 0.9 = 0.9 against Idle's constant 0.3,
            // so the max strategy picks Eat.
            var creature = new Creature { Hunger = 0.9 };
            var agent = AgentAsset().Create(creature);

            Assert.True(agent.Evaluate(out var choice));
            Assert.Equal("Eat", choice);
            var scores = agent.EvaluateScores();
            Assert.Equal(0.9, scores["Eat"], 9);
            Assert.Equal(0.3, scores["Idle"], 9);

            // Lowering hunger to 0.1 drops Eat to 0.1, below Idle's 0.3; the same agent sees the
            // change without being rebuilt.
            creature.Hunger = 0.1;
            Assert.True(agent.Evaluate(out choice));
            Assert.Equal("Idle", choice);
        }

        /// <summary>
        /// Consideration with a fixed value; passing applies as false makes it report failure.
        /// </summary>
        private static IConsideration Consideration(double value, bool applies = true) =>
            new BaseConsideration(LinearCurve.Default, (out double v) =>
            {
                v = value;
                return applies;
            });

        [Fact]
        public void DecisionReducesItsWeightWithItsScoresAndOneFailingRequiredConsiderationLeavesItOut()
        {
            var scores = new[] { Consideration(0.5), Consideration(0.8) };
            // Mul multiplies the weight by the scores: 2 × 0.5 × 0.8 = 0.8.
            Assert.True(new Decision(scores, new IConsideration[0], 2, ReduceFunctionType.Mul).Evaluate(out var mul));
            Assert.Equal(0.8, mul.value, 9);
            // Sum adds the weight and the scores: 2 + 0.5 + 0.8 = 3.3.
            Assert.True(new Decision(scores, new IConsideration[0], 2, ReduceFunctionType.Sum).Evaluate(out var sum));
            Assert.Equal(3.3, sum.value, 9);

            var agent = new UtilityAgent<string>.Builder()
                .AddDecision("Rest", new Decision(0.3))
                .AddDecision("Flee", new Decision(1, Consideration(1), Consideration(1, applies: false)))
                .SetStrategy(MaxStrategy.Default)
                .Build();
            Assert.True(agent.Evaluate(out var choice));
            Assert.Equal("Rest", choice);
            Assert.Equal(new[] { "Rest" }, agent.EvaluateScores().Keys);
        }

        [Fact]
        public void MaxStrategyChoosesNothingWhenEveryScoreIsZero()
        {
            // Rest has weight 0 and Eat scores 1 × 0 = 0, so every score is zero and no choice is
            // made.
            var agent = new UtilityAgent<string>(MaxStrategy.Default, ("Rest", new Decision(0d)), ("Eat", new Decision(1, Consideration(0))));
            Assert.False(agent.Evaluate(out var choice));
            Assert.Null(choice);
        }
    }
}
