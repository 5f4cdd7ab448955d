/*
 * Sets the owner's decision to the type fixed at construction, then reports Success. Sequences use
 * it to hand control to another branch once their earlier steps are done.
 */
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_SetDecisionNode : Ai_Bt_BaseNode {
        readonly Ai_DecisionType _newDecisionType;

        public Ai_Bt_SetDecisionNode(IGameEntity entity, Ai_DecisionType newDecisionType) : base(entity) {
            _newDecisionType = newDecisionType;
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            Ai_UseCase.Ai_NewDecision(OwnerEntity, _newDecisionType);

            return YuAiBtResult.Success;
        }
    }
}
