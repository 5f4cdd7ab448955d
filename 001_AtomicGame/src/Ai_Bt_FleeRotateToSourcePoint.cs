/*
 * After fleeing, keeps turning the owner toward the flee source point for a fixed duration. It
 * returns Running until the time runs out, then Success. The timer restarts each time the node is
 * entered.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_FleeRotateToSourcePoint : Ai_Bt_BaseNode {
        private readonly IReactiveVariable<Vector3> _sourcePoint;
        private readonly float _duration;
        private float _timer;

        public Ai_Bt_FleeRotateToSourcePoint(IGameEntity entity, float duration) : base(entity) {
            _duration = duration;

            _sourcePoint = entity.GetValue<IReactiveVariable<Vector3>>(Ai_Api.Ai_FleeSourcePoint);
        }

        protected override void OnEnter() {
            _timer = _duration;
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) {
                return YuAiBtResult.Failure;
            }

            // With a duration of 1 and ticks of 0.25, the node rotates on three ticks. It succeeds
            // on the fourth, when the timer reaches 0, and no rotation happens on that tick.
            _timer -= deltaTime;

            if (_timer <= 0) {
                return YuAiBtResult.Success;
            }

            Ai_UseCase.Ai_RotateTo(OwnerEntity, _sourcePoint.Value);

            return YuAiBtResult.Running;
        }
    }
}
