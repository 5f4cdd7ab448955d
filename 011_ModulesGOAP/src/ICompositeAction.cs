/*
 * Action standing for a sequence of actions, which AStarPlanner expands through Decompose when
 * writing a plan.
 */
using System.Collections.Generic;

namespace Modules.GOAP
{
    public interface ICompositeAction : IAction
    {
        IEnumerable<IAction> Decompose();
    }
}
