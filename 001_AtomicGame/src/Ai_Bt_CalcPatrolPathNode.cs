/*
 * Each tick, tries to compute a patrol path for the owner, passing 5. On failure it switches the
 * decision to Idle and reports Failure, which stops the rest of the sequence. Otherwise it reports
 * Success.
 */
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_CalcPatrolPathNode : Ai_Bt_BaseNode {
        public Ai_Bt_CalcPatrolPathNode(IGameEntity entity) : base(entity) {
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!Ai_NavMesh_UseCase.TryCalcPatrolPath(OwnerEntity, 5f)) {
                Ai_UseCase.Ai_NewDecision(OwnerEntity, Ai_DecisionType.Idle);
                return YuAiBtResult.Failure;
            }
            return YuAiBtResult.Success;
        }
    }
}
