/*
 * Behaviour-tree leaf that waits like the plain wait node. It also fires the idle trigger with
 * argument 0 on entry and resets idle in OnExit.
 */
using Atomic.Elements;
using Atomic.Entities;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_WaitWithIdleNode : Ai_Bt_BaseNode {
        private readonly float _wait;
        private float _timer;
        public Ai_Bt_WaitWithIdleNode(IGameEntity entity, float wait) : base(entity) {
            _wait = wait;
        }
        protected override void OnEnter() {
            // The timer restarts on every entry.
            _timer = _wait;
            OwnerEntity.GetIdleTriggerCommand().Invoke(0);
        }
        protected override void OnExit() {
            OwnerEntity.GetIdleResetCommand().Invoke();
        }
        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) return YuAiBtResult.Failure;

            _timer -= deltaTime;
            if (_timer <= 0f) {
                return YuAiBtResult.Success;
            }

            return YuAiBtResult.Running;
        }
    }
}
