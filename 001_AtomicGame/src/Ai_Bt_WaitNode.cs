/*
 * Behaviour-tree leaf that stays Running until the configured number of seconds has passed since
 * it was entered, then succeeds.
 */
using Atomic.Elements;
using Atomic.Entities;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_WaitNode : Ai_Bt_BaseNode {
        private readonly float _wait;
        private float _timer;
        public Ai_Bt_WaitNode(IGameEntity entity, float wait) : base(entity) {
            _wait = wait;
        }
        protected override void OnEnter() {
            _timer = _wait;
        }
        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) return YuAiBtResult.Failure;

            _timer -= deltaTime;
            // A wait of zero or less succeeds on the first update.
            if (_timer <= 0f) {
                return YuAiBtResult.Success;
            }

            return YuAiBtResult.Running;
        }
    }
}
