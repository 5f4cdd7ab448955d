/*
 * Behaviour-tree leaf that waits 0.2 seconds and then checks once whether the owner has a valid
 * target. It records the success or fail decision passed to its constructor, then succeeds.
 */
using Atomic.Entities;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_SearchTargetNode : Ai_Bt_BaseNode {
        private float _timer;
        private readonly float _wait = 0.2f;
        private readonly Ai_DecisionType _success;
        private readonly Ai_DecisionType _fail;
        public Ai_Bt_SearchTargetNode(IGameEntity entity, Ai_DecisionType success, Ai_DecisionType fail) : base(entity) {
            _success = success;
            _fail = fail;
        }
        protected override void OnEnter() {
            // Restarts the delay on each entry.
            _timer = _wait;
        }
        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) return YuAiBtResult.Failure;

            _timer -= deltaTime;
            // The node succeeds either way; the outcome travels only through the recorded
            // decision.
            if (_timer <= 0f) {
                if (OwnerEntity.Ai_HasValidTarget()) {
                    OwnerEntity.Ai_NewDecision(_success);
                }
                else {
                    OwnerEntity.Ai_NewDecision(_fail);
                }
                return YuAiBtResult.Success;
            }

            return YuAiBtResult.Running;
        }
    }
}
