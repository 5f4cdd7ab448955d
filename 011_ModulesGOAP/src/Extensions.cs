/*
 * Converts serialized key/value properties into a LocalState and gives planners goal-based entry
 * points. Both Plan overloads end in the planner's BuildPlan, given the world state, the goal's
 * effect and the available actions.
 */
using System;
using System.Collections.Generic;

namespace Modules.GOAP
{
    public static class Extensions
    {
        public static LocalState ToLocalState(this WorldStateProperty[] properties)
        {
            if (properties == null) throw new ArgumentNullException(nameof(properties));
         var count = properties.Length;
            var values = new KeyValuePair<string, bool>[count];
            // Pairs keep the array's order, including any repeated keys.
            for (var i = 0; i < count; i++) values[i] = new KeyValuePair<string, bool>(properties[i].key, properties[i].value);
            return new LocalState(values);
        }

        public static bool Plan(this IPlanner planner, in WorldState worldState, in IGoal goal, in IReadOnlyList<IAction> actions, out List<IAction> plan)
        {
            // Starts each call with a fresh empty list to hand to the planner.
            plan = new List<IAction>();
            return Plan(planner, in worldState, in goal, in actions, plan);
        }

        public static bool Plan(this IPlanner planner, in WorldState worldState, in IGoal goal, in IReadOnlyList<IAction> actions, List<IAction> plan)
        {
            // Fails before the planner is called, since the goal's effect is what BuildPlan
            // receives.
            if (goal == null) throw new ArgumentNullException(nameof(goal));
            return planner.BuildPlan(worldState, goal.Effect, actions, plan);
        }
    }
}
