/*
 * Serializable recipe that turns inspector-assigned planner, goal, action and sensor assets into a
 * GoapAgent for one context value. It always syncs the world state at creation.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Modules.GOAP
{
    [Serializable]
    public abstract class GoapAgentAsset<TContext>
    {
        [SerializeField] private PlannerAsset _planner;

        [Space]
        [SerializeField] private GoalAsset<TContext>[] _goals;

        [Space]
        [SerializeField] private ActionAsset<TContext>[] _actions;

        [Space]
        [SerializeField] private SensorAsset<TContext>[] _sensors;

        public GoapAgent Create(TContext source)
        {
            var planner = _planner.Create();
            // Select is lazy, so each asset's Create runs while the GoapAgent constructor copies
            // these sequences.
            var goals = _goals.Select(it => it.Create(source));
            var actions = _actions.Select(it => it.Create(source));
            var sensors = _sensors.Select(it => it.Create(source));

            const bool syncWorldState = true;
            return new GoapAgent(in planner, in goals, in actions, in sensors, syncWorldState);
        }
    }
}
