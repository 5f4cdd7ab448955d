/*
 * Turns the owner toward its target each tick and always reports Success, so a sequence moves on
 * in the same tick.
 */
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_RotateToTargetNode : Ai_Bt_BaseNode {
        public Ai_Bt_RotateToTargetNode(IGameEntity entity) : base(entity) { }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            Ai_UseCase.Ai_RotateToTarget(OwnerEntity);

            return YuAiBtResult.Success;
        }
    }
}
