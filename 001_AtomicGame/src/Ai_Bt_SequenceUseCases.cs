/*
 * Builds the behaviour tree for an AI entity as extension methods on it. The root holds one branch
 * per decision type, each wrapped in a decision aborter. Each branch is a sequence that starts
 * with a condition checking the entity's current decision id, so only the branch matching that
 * decision gets past its first step. Branches change decisions through the nodes they contain,
 * which is how control moves between Idle, Patrol, Alert, Combat, Search and Flee.
 */
using Atomic.Elements;
using Atomic.Entities;
using Solbetor.Ai;

namespace Atomic.Game {
    public static class Ai_Bt_SequenceUseCases {
        /// <summary>
        /// Patrol and Combat take their NavMesh forms when the entity has an agent type.
        /// </summary>
        public static IYuAiBtNode Ai_Bt_BuildRootNode(this IGameEntity entity) {
            // Agent type id values of 0 or more select the NavMesh forms; a negative id selects
            // the plain ones.
            var navMesh = entity.GetValue(Ai_Api.Ai_NavMeshAgentTypeId) >= 0;
            // Branch order is fixed here: Idle, Patrol, Alert, Combat, Search, Flee. Reordering
            // changes the order in which the root holds them.
            return new Ai_Bt_RootNode(
                new Ai_Bt_DecisionAborter(entity, entity.Ai_Bt_BuildIdle()),
                new Ai_Bt_DecisionAborter(entity, navMesh ? entity.Ai_Bt_BuildNavMeshPatrol() : entity.Ai_Bt_BuildPatrol()),
                new Ai_Bt_DecisionAborter(entity, entity.Ai_Bt_BuildAlert()),
                new Ai_Bt_DecisionAborter(entity, navMesh ? entity.Ai_Bt_BuildNavMeshCombat() : entity.Ai_Bt_BuildCombat()),
                new Ai_Bt_DecisionAborter(entity, entity.Ai_Bt_BuildSearch()),
                new Ai_Bt_DecisionAborter(entity, entity.Ai_Bt_BuildFlee())
            );
        }

        public static IYuAiBtNode Ai_Bt_BuildPatrol(this IGameEntity entity) {
            // The wait is read once at build time, so later changes to the value do not affect a
            // tree that is already built.
            var wait = entity.GetValue<IValue<float>>(Ai_Api.Ai_PointWait);

            // The condition lambda looks up the decision id every time it runs, so a decision
            // change takes effect on the next evaluation without rebuilding the tree.
            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() => entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Patrol.ToId()),

                new Ai_Bt_RotateToNode(entity),
                new Ai_Bt_WaitNode(entity, wait.Value),
                new Ai_Bt_MoveToNode(entity),
                new Ai_Bt_NextNode(entity)
            );
        }

        /// <summary>
        /// The path is computed first. If that fails, the decision becomes Idle. If the corner list
        /// has fewer than two entries, the rotate node fails and ends the sequence.
        /// </summary>
        public static IYuAiBtNode Ai_Bt_BuildNavMeshPatrol(this IGameEntity entity) {
            var wait = entity.GetValue<IValue<float>>(Ai_Api.Ai_PointWait);

            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() => entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Patrol.ToId()),

                new Ai_Bt_CalcPatrolPathNode(entity),
                new Ai_Bt_RotateToNextCornerNode(entity),
                new Ai_Bt_WaitNode(entity, wait.Value),
                new Ai_Bt_MoveToCornerLoopNode(entity),
                new Ai_Bt_NextNode(entity)
            );
        }

        public static IYuAiBtNode Ai_Bt_BuildAlert(this IGameEntity entity) {
            // Alert faces the target, then counts down the alert timer. The result is Combat if a
            // valid target remains, or Patrol if not.
            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() =>
                    entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Alert.ToId()),

                new Ai_Bt_RotateToTargetNode(entity),
                new Ai_Bt_AlertToTargetNode(entity, Ai_DecisionType.Combat, Ai_DecisionType.Patrol)
            );
        }

        public static IYuAiBtNode Ai_Bt_BuildCombat(this IGameEntity entity) {
            // Chase, face and attack all report Success, so each tick runs the whole chain.
            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() =>
                    entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Combat.ToId()),

                new Ai_Bt_ChaseNode(entity),
                new Ai_Bt_RotateToTargetNode(entity),
                new Ai_Bt_AttackNode(entity)
            );
        }

        public static IYuAiBtNode Ai_Bt_BuildNavMeshCombat(this IGameEntity entity) {
            // The path-aware chase handles its own facing, so no separate rotate step appears.
            // When its path ends, it can switch the decision to Search.
            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() =>
                    entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Combat.ToId()),

                new Ai_Bt_ChasePathNode(entity),
                new Ai_Bt_AttackNode(entity)
            );
        }

        public static IYuAiBtNode Ai_Bt_BuildSearch(this IGameEntity entity) {
            // The two types are passed to the search node: Combat when it confirms and Patrol when
            // it fails.
            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() =>
                    entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Search.ToId()),

                new Ai_Bt_SearchTargetNode(entity, Ai_DecisionType.Combat, Ai_DecisionType.Patrol)
            );
        }

        public static IYuAiBtNode Ai_Bt_BuildIdle(this IGameEntity entity) {
            var wait = entity.GetValue<IValue<float>>(Ai_Api.Ai_PointWait);

            // After the wait, the decision becomes Patrol, so Idle always leads back into
            // patrolling.
            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() => entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Idle.ToId()),

                new Ai_Bt_WaitNode(entity, wait.Value),
                new Ai_Bt_SetDecisionNode(entity, Ai_DecisionType.Patrol)
            );
        }

        public static IYuAiBtNode Ai_Bt_BuildFlee(this IGameEntity entity) {
            // The flee loop runs until the destination is reached. The owner then faces the source
            // point for 1 second before the decision returns to Patrol.
            return new YuAiBtNodeSequence(
                // 1. Condição
                new YuAiBtNodeCondition(() =>
                    entity.GetValue<IReactiveVariable<Ai_EquatableId>>(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Flee.ToId()),

                new Ai_Bt_FleeLoopNode(entity),
                new Ai_Bt_FleeRotateToSourcePoint(entity, 1f),
                new Ai_Bt_SetDecisionNode(entity, Ai_DecisionType.Patrol)
            );
        }
    }
}
