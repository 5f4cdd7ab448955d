/*
 * Serializable planner asset that builds an AStarPlanner from two inspector integers, converted to
 * its float settings. Depth is not exposed, so the default of 3 applies.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Modules.GOAP
{
    [Serializable]
    public abstract class AStarPlannerAsset : PlannerAsset
    {
        [SerializeField] private int heuristicStep = 1;
        [SerializeField] private int heuristicUndefined = int.MaxValue;
        public override IPlanner Create()
        {
            return new AStarPlanner(heuristicStep: this.heuristicStep, heuristicUndefined: heuristicUndefined);
        }
    }
}
