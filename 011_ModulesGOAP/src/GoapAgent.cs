/*
 * Keeps an agent's goals, actions and sensors and turns them into plans through a planner. Decide
 * picks the highest-priority valid goal and gathers the currently valid actions into a pooled
 * list. It can also refresh the world state by clearing it and running every sensor, then hands
 * everything to the planner. The agent owns the world state, fills it only in SyncWorldState and
 * exposes it read-only. The nested Builder collects the same parts and requires a planner before
 * Build.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Pool;

namespace Modules.GOAP
{
    public sealed class GoapAgent
    {
        /// <summary>
        /// Fluent collector for an agent. Its add methods accept nulls and duplicates, unlike the
        /// agent's own AddAction, AddGoal and AddSensor.
        /// </summary>
        public sealed class Builder
        {
            internal readonly List<IGoal> goals = new List<IGoal>();
            internal readonly List<IAction> actions = new List<IAction>();
            internal readonly List<ISensor> sensors = new List<ISensor>();
            internal IPlanner planner;
            internal bool syncWorldState = true;

            public Builder SetPlanner(IPlanner planner)
            {
                this.planner = planner;
                return this;
            }

            public Builder AddGoal(IGoal goal)
            {
                goals.Add(goal);
                return this;
            }

            public Builder AddAction(IAction action)
            {
                actions.Add(action);
                return this;
            }

            public Builder AddActions(params IAction[] action)
            {
                actions.AddRange(action);
                return this;
            }

            public Builder AddSensor(ISensor sensor)
            {
                sensors.Add(sensor);
                return this;
            }

            public Builder AddSensors(params ISensor[] sensors)
            {
                this.sensors.AddRange(sensors);
                return this;
            }

            public Builder SyncWorldState(bool sync)
            {
                syncWorldState = sync;
                return this;
            }

            public void Clear()
            {
                goals.Clear();
                actions.Clear();
                sensors.Clear();
                planner = null;
                syncWorldState = true;
            }

            /// <summary>
            /// The new agent takes the builder's three lists themselves, not copies, so adding to
            /// or clearing this builder afterwards changes that agent too.
            /// </summary>
            public GoapAgent Build()
            {
                if (planner == null)
                {
                    throw new InvalidOperationException("Planner must be set.");
                }

                return new GoapAgent(this);
            }
        }

        private readonly List<IGoal> _goals;
        private readonly List<IAction> _actions;
        private readonly List<ISensor> _sensors;
        private readonly WorldState _worldState;
        private readonly IPlanner _planner;

        /// <summary>
        /// Copies each sequence into a new list, so lazy queries run here exactly once; a null
        /// sequence gives an empty list. With syncWorldState set, the sensors fill the world state
        /// right away.
        /// </summary>
        public GoapAgent(
            in IPlanner planner,
            in IEnumerable<IGoal> goals = null,
            in IEnumerable<IAction> actions = null,
            in IEnumerable<ISensor> sensors = null,
            in bool syncWorldState = true)
        {
            _planner = planner ?? throw new ArgumentNullException(nameof(planner));
            _worldState = new WorldState();

            _goals = goals != null ? new List<IGoal>(goals) : new List<IGoal>();
            _actions = actions != null ? new List<IAction>(actions) : new List<IAction>();
            _sensors = sensors != null ? new List<ISensor>(sensors) : new List<ISensor>();

            if (syncWorldState)
            {
                SyncWorldState();
            }
        }

        public IReadOnlyList<IAction> GetActions()
        {
            return _actions;
        }

        /// <summary>
        /// A null element throws, and the actions added before it stay in the list.
        /// </summary>
        public void AddActions(IEnumerable<IAction> actions)
        {
            foreach (var action in actions)
            {
                AddAction(in action);
            }
        }

        /// <summary>
        /// Throws on null and returns false for an action already present by Equals.
        /// </summary>
        public bool AddAction(in IAction action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            if (_actions.Contains(action)) return false;

            _actions.Add(action);
            return true;
        }

        public bool ContainsAction(in IAction action)
        {
            return _actions.Contains(action);
        }

        public bool RemoveAction(in IAction action)
        {
            return _actions.Remove(action);
        }

        public void RemoveActions(IEnumerable<IAction> actions)
        {
            foreach (var action in actions)
            {
                RemoveAction(in action);
            }
        }

        public void ClearActions()
        {
            _actions.Clear();
        }

        /// <summary>
        /// Clears results first, then adds each action whose IsValid reads true at this moment, in
        /// list order.
        /// </summary>
        public void GetValidActions(in List<IAction> results)
        {
            results.Clear();
            for (int i = 0, len = _actions.Count; i < len; i++)
            {
                var action = _actions[i];
                if (action.IsValid)
                {
                    results.Add(action);
                }
            }
        }

        private GoapAgent(Builder builder)
        {
            _goals = builder.goals;
            _actions = builder.actions;
            _sensors = builder.sensors;
            _planner = builder.planner;
            _worldState = new WorldState();

            if (builder.syncWorldState)
            {
                SyncWorldState();
            }
        }

        /// <summary>
        /// Returns an empty list both when nothing could be planned and when the chosen goal
        /// already holds; use the bool overload to tell these cases apart.
        /// </summary>
        public List<IAction> Decide(in bool syncState = true)
        {
            var plan = new List<IAction>();
            Decide(plan, out _, in syncState);
            return plan;
        }

        /// <summary>
        /// goal is null when no goal is valid, and it stays set to the chosen goal even when
        /// planning fails. plan is appended to, not cleared.
        /// </summary>
        public bool Decide(List<IAction> plan, out IGoal goal, in bool syncState = true)
        {
            if (plan == null) throw new ArgumentNullException(nameof(plan));
            if (!GetBestGoal(out goal)) return false;

            var target = goal.Effect;
            if (!Decide(in target, plan, in syncState))
            {
                return false;
            }

            return true;
        }

        public List<IAction> Decide(in LocalState goal, in bool syncState = true)
        {
            var plan = new List<IAction>();
            Decide(in goal, plan, in syncState);
            return plan;
        }

        /// <summary>
        /// With no valid action, the planner is not called, the world state is not synced and false
        /// is returned. The pooled action list goes back to the pool after BuildPlan, so a planner
        /// must not keep it.
        /// </summary>
        public bool Decide(in LocalState goal, List<IAction> plan, in bool syncState = true)
        {
            bool result = false;
            var offeredActions = CollectionPool<List<IAction>, IAction>.Get();
            GetValidActions(in offeredActions);
            if (offeredActions.Count > 0)
            {
                if (syncState)
                {
                    SyncWorldState();
                }

                result = _planner.BuildPlan(_worldState, goal, offeredActions, plan);
            }

            CollectionPool<List<IAction>, IAction>.Release(offeredActions);

            return result;
        }

        public IReadOnlyList<IGoal> GetGoals()
        {
            return _goals;
        }

        public void AddGoals(IEnumerable<IGoal> goals)
        {
            foreach (var goal in goals)
            {
                AddGoal(in goal);
            }
        }

        public bool AddGoal(in IGoal goal)
        {
            if (goal == null) throw new ArgumentNullException(nameof(goal));
            if (_goals.Contains(goal)) return false;

            _goals.Add(goal);
            return true;
        }

        public bool ContainsGoal(in IGoal goal)
        {
            return _goals.Contains(goal);
        }

        public bool RemoveGoal(in IGoal goal)
        {
            return _goals.Remove(goal);
        }

        public void RemoveGoals(IEnumerable<IGoal> goals)
        {
            foreach (var goal in goals)
            {
                RemoveGoal(in goal);
            }
        }

        public void ClearGoals()
        {
            _goals.Clear();
        }

        /// <summary>
        /// Reads IsValid, then Priority, of each goal once per call. The strict comparison keeps
        /// the earliest of equally ranked goals, so priorities 5, 5, 3 pick the first goal. A valid
        /// goal with priority int.MinValue is never chosen; if only such goals are valid, the
        /// method returns false with best null.
        /// </summary>
        public bool GetBestGoal(out IGoal best)
        {
            best = null;
            var bestPriority = int.MinValue;
            for (int i = 0, len = _goals.Count; i < len; i++)
            {
                var goal = _goals[i];
                if (!goal.IsValid) continue;

                var priority = goal.Priority;

                if (priority > bestPriority)
                {
                    best = goal;
                    bestPriority = priority;
                }
            }

            return bestPriority > int.MinValue;
        }

        public IReadOnlyList<ISensor> GetSensors()
        {
            return _sensors;
        }

        public bool AddSensor(in ISensor sensor)
        {
            if (sensor == null) throw new ArgumentNullException(nameof(sensor));
            if (_sensors.Contains(sensor)) return false;

            _sensors.Add(sensor);
            return true;
        }

        public bool RemoveSensor(in ISensor sensor)
        {
            // A null sensor returns false without touching the list.
            return sensor != null && _sensors.Remove(sensor);
        }

        public bool ContainsSensor(in ISensor sensor)
        {
            return sensor != null && _sensors.Contains(sensor);
        }

        public void ClearSensors()
        {
            _sensors.Clear();
        }

        /// <summary>
        /// Returns the agent's own state object, which the next sync clears and rewrites.
        /// </summary>
        public IReadOnlyState GetWorldState()
        {
            return _worldState;
        }

        /// <summary>
        /// Clearing first drops every fact from the previous sync, so a key that no sensor writes
        /// this time is absent afterwards. Sensors run in list order on the same state: one using
        /// the setter overwrites a key written earlier, while WorldState.Add throws on it.
        /// </summary>
        public void SyncWorldState()
        {
            _worldState.Clear();
            for (int i = 0, len = _sensors.Count; i < len; i++)
            {
                _sensors[i].WriteState(_worldState);
            }
        }
    }
}
