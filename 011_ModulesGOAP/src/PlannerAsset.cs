/*
 * Unity asset base that creates a planner, used by GoapAgentAsset.
 */
using UnityEngine;

namespace Modules.GOAP
{
    public abstract class PlannerAsset : ScriptableObject
    {
        public abstract IPlanner Create();
    }
}
