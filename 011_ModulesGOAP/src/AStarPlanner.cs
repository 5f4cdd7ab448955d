/*
 * Plans backwards from a goal with A*: the goal's pairs choose the first actions, each expanded
 * action's conditions become the next sub-goal, and the search stops at the first dequeued action
 * whose conditions the world state already meets. Nodes live in a per-search dictionary keyed by
 * action and are ordered in a min-heap by cost plus heuristic. A cheaper path re-enqueues a node,
 * and the Closed flag skips the stale heap entries. When no action can meet a goal, its pairs are
 * planned one by one in nested searches and packed into a composite action, nesting at most depth
 * levels. The winning node's parent chain, with composites expanded, becomes the plan.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Pool;

namespace Modules.GOAP
{
    public sealed class AStarPlanner : IPlanner
    {
        /// <summary>
        /// One search step. Cost is the summed cost from the goal side up to and including this
        /// action. Parent points toward the goal, so following Parent from a start node walks the
        /// plan in execution order.
        /// </summary>
        private sealed class Node
        {
            public Node Parent;
            public IAction Action;
            public float Cost;
            public float Heuristic;
            /// <summary>
            /// Set when the node is dequeued and expanded. After that, leftover heap entries for it
            /// are ignored and VisitAction no longer lowers its cost.
            /// </summary>
            public bool Closed;

            /// <summary>
            /// Priority in the open set: Cost 2 and Heuristic 1 give 3, which is dequeued before a
            /// node of weight 4.
            /// </summary>
            public float Weight => Cost + Heuristic;
        }

        /// <summary>
        /// Shared instance with the constructor defaults: step 1, the large undefined value and a
        /// composite depth of 3.
        /// </summary>
        public static readonly AStarPlanner Default = new AStarPlanner();

        /// <summary>
        /// Added to the heuristic for each condition whose key the world state holds with a
        /// different value.
        /// </summary>
        private readonly float _heuristicStep;
        /// <summary>
        /// Returned as the heuristic when any condition key is missing from the world state, which
        /// pushes such nodes behind the others.
        /// </summary>
        private readonly float _heuristicUndefined;
        /// <summary>
        /// Levels of nested composite plans allowed; each nested search receives depth minus one,
        /// and 0 disables composites.
        /// </summary>
        private readonly int _depth;

        public AStarPlanner(
            float heuristicStep = 1,
            float heuristicUndefined = 1.7014117e+38f,
            int depth = 3)
        {
            _heuristicStep = heuristicStep;
            _heuristicUndefined = heuristicUndefined;
            _depth = depth;
        }

        /// <summary>
        /// Returns false when the world state holds none of the goal's keys, and an empty goal
        /// counts as that case. Returns true with nothing added when the goal already holds.
        /// Otherwise actions are appended to plan in execution order; plan is not cleared first.
        /// </summary>
        public bool BuildPlan(WorldState worldState, LocalState goalState, IReadOnlyList<IAction> actions, List<IAction> plan)
        {
            if (worldState == null) throw new ArgumentNullException(nameof(worldState));
            if (goalState == null) throw new ArgumentNullException(nameof(goalState));
            if (actions == null) throw new ArgumentNullException(nameof(actions));
            if (plan == null) throw new ArgumentNullException(nameof(plan));

            if (!worldState.OverlapsKeys(goalState))
            {
                return false;
            }

            if (worldState.Overlaps(goalState))
            {
                return true;
            }

            // With no actions, no neighbour can exist and every nested composite search fails too,
            // so the search is skipped.
            if (actions.Count == 0)
            {
                return false;
            }

            return BuildPlanInternal(worldState, goalState, actions, plan, _depth);
        }

        /// <summary>
        /// Runs one A* search with its own open set and node dictionary, so nested calls from
        /// BuildCompositePlan never share nodes with the search that started them. Returns false
        /// when the open set empties before any action with already-met conditions is dequeued.
        /// </summary>
        private bool BuildPlanInternal(
            WorldState worldState,
            LocalState goalState,
            IReadOnlyList<IAction> actions,
            List<IAction> plan,
            int depth)
        {
            var openSet = new PriorityQueue<Node>();
            // Taken from Unity's CollectionPool and handed back below, whether or not a plan was
            // found.
            var nodeMap = CollectionPool<Dictionary<IAction, Node>, KeyValuePair<IAction, Node>>.Get();

            var success = false;

            VisitGoal(goalState, worldState, actions, openSet, nodeMap, depth);
            while (openSet.TryDequeue(out var currentNode))
            {
                var action = currentNode.Action;
                // Re-enqueuing a node with a lower cost leaves its older heap entry behind; once
                // the node is closed, those extra entries are dropped here.
                if (currentNode.Closed)
                {
                    continue;
                }

                currentNode.Closed = true;
                // This action can run from the current world, so the chain from here up to the
                // goal is complete.
                if (worldState.Overlaps(action.Conditions))
                {
                    CreatePlan(currentNode, plan);
                    success = true;
                    break;
                }

                VisitAction(currentNode, worldState, actions, openSet, nodeMap, depth);
            }

            CollectionPool<Dictionary<IAction, Node>, KeyValuePair<IAction, Node>>.Release(nodeMap);
            return success;
        }

        /// <summary>
        /// Seeds the open set with each action that, together with the world state, satisfies every
        /// goal pair. These nodes have no parent and their cost is just their own. A composite for
        /// the goal is tried only when no action qualifies.
        /// </summary>
        private void VisitGoal(
            LocalState goalState,
            WorldState worldState,
            IReadOnlyList<IAction> actions,
            PriorityQueue<Node> openSet,
            Dictionary<IAction, Node> nodeMap,
            int depth)
        {
            var successors = false;
            foreach (var action in actions)
            {
                if (!IsNeighbour(action, goalState, worldState))
                {
                    continue;
                }

                var node = new Node
                {
                    Action = action,
                    Parent = null,
                    Cost = action.Cost,
                    Heuristic = GetHeuristic(worldState, action),
                    Closed = false
                };

                nodeMap[action] = node;
                openSet.Enqueue(node, node.Weight);
                successors = true;
            }

            // The composite node gets heuristic 0, so its weight equals its cost.
            if (!successors && depth > 0 && BuildCompositePlan(goalState, worldState, actions, depth, out var compositeAction))
            {
                var node = new Node
                {
                    Action = compositeAction,
                    Parent = null,
                    Cost = compositeAction.Cost,
                    Heuristic = 0,
                    Closed = false
                };

                nodeMap[compositeAction] = node;
                openSet.Enqueue(node, node.Weight);
            }
        }

        /// <summary>
        /// Expands a closed node by treating its action's conditions as the new goal. Each matching
        /// action becomes a successor costing the current cost plus its own; for example, 3 plus an
        /// action cost of 2 gives 5.
        /// </summary>
        private void VisitAction(
            Node currentNode,
            WorldState worldState,
            IReadOnlyList<IAction> actions,
            PriorityQueue<Node> openSet,
            Dictionary<IAction, Node> nodeMap,
            int depth)
        {
            var successors = false;
            var currentCost = currentNode.Cost;
            var goalState = currentNode.Action.Conditions;
            foreach (var action in actions)
            {
                if (!IsNeighbour(action, goalState, worldState))
                {
                    continue;
                }

                var cost = currentCost + action.Cost;
                // An action already in this search is updated only while still open and only when
                // this path is cheaper. Its parent then moves to the current node and it is pushed
                // again with the new weight.
                if (nodeMap.TryGetValue(action, out var successor))
                {
                    if (!successor.Closed && successor.Cost > cost)
                    {
                        successor.Parent = currentNode;
                        successor.Cost = cost;
                        openSet.Enqueue(successor, successor.Weight);
                    }
                }
                else
                {
                    successor = new Node
                    {
                        Action = action,
                        Parent = currentNode,
                        Cost = cost,
                        Heuristic = GetHeuristic(worldState, action),
                        Closed = false
                    };

                    nodeMap[action] = successor;
                    openSet.Enqueue(successor, successor.Weight);
                }

                successors = true;
            }

            // Add composite action if no valid neighbors found.
            if (!successors && depth > 0 && BuildCompositePlan(goalState, worldState, actions, depth, out var compositeAction))
            {
                // The composite continues the current chain, so its parent and accumulated cost
                // come from the current node.
                var node = new Node
                {
                    Action = compositeAction,
                    Parent = currentNode,
                    Cost = currentCost + compositeAction.Cost,
                    Heuristic = 0,
                    Closed = false
                };

                nodeMap[compositeAction] = node;
                openSet.Enqueue(node, node.Weight);
            }
        }

        /// <summary>
        /// Follows Parent links from the start node to the node nearest the goal, appending each
        /// action, so plan ends up in execution order. A composite is replaced by the actions its
        /// Decompose returns, in that order.
        /// </summary>
        private void CreatePlan(Node endNode, List<IAction> plan)
        {
            var node = endNode;
            while (node != null)
            {
                var action = node.Action;
                if (action is ICompositeAction composite)
                {
                    // Decompose composite actions into primitive actions.
                    var primitives = composite.Decompose();
                    plan.AddRange(primitives);
                }
                else
                {
                    plan.Add(action);
                }

                node = node.Parent;
            }
        }

        /// <summary>
        /// Sums one step per condition pair the world state holds with another value. With step 1,
        /// conditions {A:true, B:false} against a world of {A:true, B:true} give 1. A condition key
        /// the world lacks returns the undefined value at once.
        /// </summary>
        internal float GetHeuristic(WorldState worldState, IAction action)
        {
            var heuristic = 0.0f;
            var conditions = action.Conditions;
            foreach (var (key, value) in conditions)
            {
                if (worldState.TryGetValue(in key, out var current))
                {
                    if (current != value)
                    {
                        heuristic += _heuristicStep;
                    }
                }
                else
                {
                    return _heuristicUndefined;
                }
            }

            return heuristic;
        }

        /// <summary>
        /// An action qualifies when each goal pair is either among its effects with the same value
        /// or already true in the world state. With goal {A:true, B:true} and world {B:true}, an
        /// action with effect A:true qualifies, but one with only B:true does not.
        /// </summary>
        private bool IsNeighbour(IAction action, LocalState goalState, WorldState worldState)
        {
            foreach (var pair in goalState)
            {
                if (action.Effects.Overlaps(in pair))
                {
                    continue;
                }

                if (worldState.Overlaps(in pair))
                {
                    continue;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Plans each goal pair the world does not yet hold as its own one-pair goal. The pairs are
        /// planned in goal order and each from the same world state, and their sub-plans are
        /// gathered into a new composite action.
        /// </summary>
        private bool BuildCompositePlan(
            LocalState goalState,
            WorldState worldState,
            IReadOnlyList<IAction> actions,
            int depth,
            out CompositeAction result)
        {
            result = null;

            // Only one goal defined, can't create a composite action.
            if (goalState.Count < 2)
            {
                return false;
            }

            var action = new CompositeAction(goalState);
            var subPlan = CollectionPool<List<IAction>, IAction>.Get();
            foreach (var pair in goalState)
            {
                // No need to plan for goals already satisfied.
                if (worldState.Overlaps(in pair))
                {
                    continue;
                }

                // BuildPlanInternal appends to the list it is given, so the list is emptied before
                // each sub-goal.
                subPlan.Clear();
                var subGoal = new LocalState(pair);
                if (!BuildPlanInternal(worldState, subGoal, actions, subPlan, depth - 1))
                {
                    // If any sub-goal cannot be achieved, abort composite plan.
                    CollectionPool<List<IAction>, IAction>.Release(subPlan);
                    return false;
                }

                action.AddRange(subPlan);
            }

            CollectionPool<List<IAction>, IAction>.Release(subPlan);
            result = action;
            return true;
        }
    }
}
