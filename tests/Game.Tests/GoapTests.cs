/*
 * Checks the goal-oriented planner on a small camp domain. A sensor copies a mutable Camp into the
 * world state. Four actions each add one true fact and need at most one fact first. The agent's
 * decision is flattened to space-joined action names, so whole plans compare as strings. The
 * second test calls the A* planner directly to show how a missing world key differs from one set
 * to false.
 */
using System.Collections.Generic;
using System.Linq;
using Modules.GOAP;
using Xunit;

namespace Game.Tests
{
    public class GoapTests
    {
        /// <summary>
        /// Mutable world the sensor reads, set by each test before the agent decides.
        /// </summary>
        private sealed class Camp
        {
            public bool HasAxe, HasWood, HasMatches, HasFire;
        }

        private static KeyValuePair<string, bool> Fact(string key) => new(key, true);

        /// <summary>
        /// Builds an action with one effect fact and zero or more precondition facts, e.g. Chop
        /// yields hasWood and needs hasAxe. Both trailing delegates return constants, so actions
        /// differ only by their facts.
        /// </summary>
        private static BaseAction Action(string name, string effect, params string[] conditions) =>
            new(name, new LocalState(Fact(effect)), new LocalState(conditions.Select(Fact)), () => true, () => 1f);

        /// <summary>An agent whose sensor reads the camp, with the four camp actions and the given goal.</summary>
        private static GoapAgent Agent(Camp camp, params string[] goal) =>
            new GoapAgent.Builder()
                .SetPlanner(AStarPlanner.Default)
                .AddSensor(new BaseSensor(world =>
                {
                    world["hasAxe"] = camp.HasAxe;
                    world["hasWood"] = camp.HasWood;
                    world["hasMatches"] = camp.HasMatches;
                    world["hasFire"] = camp.HasFire;
                }))
                .AddGoal(new BaseGoal("Goal", () => true, () => 1, goal.Select(Fact).ToArray()))
                .AddActions(Action("GetAxe", "hasAxe"), Action("Chop", "hasWood", "hasAxe"),
                            Action("GetMatches", "hasMatches"), Action("Light", "hasFire", "hasMatches"))
                .Build();

        /// <summary>
        /// Runs one decision into a fresh list and joins the names, so an empty plan becomes the
        /// empty string. The out value is discarded.
        /// </summary>
        private static (bool Planned, string Plan) Decide(GoapAgent agent)
        {
            var plan = new List<IAction>();
            var planned = agent.Decide(plan, out _);
            return (planned, string.Join(" ", plan.Select(a => a.Name)));
        }

        [Fact]
        public void AgentPlansWoodThenFireThroughACompositeActionAndNothingForAGoalThatHolds()
        {
            Assert.Equal((true, "GetAxe Chop"), Decide(Agent(new Camp(), "hasWood")));
            Assert.Equal((true, "GetAxe Chop GetMatches Light"), Decide(Agent(new Camp(), "hasWood", "hasFire")));
            // The goal already holds in the sensed world, so planning succeeds with no actions.
            Assert.Equal((true, ""), Decide(Agent(new Camp { HasWood = true }, "hasWood")));
        }

        [Fact]
        public void PlannerFailsAtOnceWhenTheWorldHoldsNoneOfTheGoalsKeys()
        {
            var actions = new IAction[] { Action("GetAxe", "hasAxe"), Action("Chop", "hasWood", "hasAxe") };
            var plan = new List<IAction>();
            // The world has no hasWood key at all, so the planner is expected to fail and leave
            // the list empty.
            Assert.False(AStarPlanner.Default.BuildPlan(new WorldState(Fact("hasAxe")), new LocalState(Fact("hasWood")), actions, plan));
            Assert.Empty(plan);

            // Same goal with hasWood present but false: now Chop alone suffices, since hasAxe
            // already holds.
            var world = new WorldState(Fact("hasAxe"), new KeyValuePair<string, bool>("hasWood", false));
            Assert.True(AStarPlanner.Default.BuildPlan(world, new LocalState(Fact("hasWood")), actions, plan));
            Assert.Equal(new[] { "Chop" }, plan.Select(a => a.Name));
        }
    }
}
