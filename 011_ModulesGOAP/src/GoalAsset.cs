/*
 * Unity asset base that creates a goal for a given context object.
 */
using UnityEngine;

namespace Modules.GOAP
{
    public abstract class GoalAsset<TContext> : ScriptableObject
    {
        public abstract IGoal Create(TContext context);
    }
}
