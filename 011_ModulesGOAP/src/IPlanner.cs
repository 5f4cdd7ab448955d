using System.Collections.Generic;

namespace Modules.GOAP
{
    /// <summary>
    /// Turns the current facts into an ordered list of actions that reaches a goal.
    /// </summary>
    public interface IPlanner
    {
        /// <summary>
        /// Attempts to build a plan that transitions from the given world state to the specified goal state.
        /// </summary>
        /// <param name="worldState">The current world state to start planning from.</param>
        /// <param name="goalState">The desired goal state to achieve.</param>
        /// <param name="actions">The list of actions available for planning.</param>
        /// <param name="plan">The list to populate with actions if a plan is found.</param>
        /// <returns><c>true</c> if a valid plan is found; otherwise, <c>false</c></returns>
        bool BuildPlan(WorldState worldState, LocalState goalState, IReadOnlyList<IAction> actions, List<IAction> plan);
    }
}
