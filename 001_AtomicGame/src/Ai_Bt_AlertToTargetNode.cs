/*
 * Counts down the entity's shared alert timer each tick. Once the timer reaches zero, the node
 * sets the owner's decision to the confirm type if a valid target exists, and to the fail type if
 * not. It reports Success every tick, whether or not the timer has expired.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;

using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_AlertToTargetNode : Ai_Bt_BaseNode {
        private readonly Ai_DecisionType _confirm;
        private readonly Ai_DecisionType _fail;

        private readonly IReactiveVariable<float> _alertTimerState;

        public Ai_Bt_AlertToTargetNode(IGameEntity entity, Ai_DecisionType confirm, Ai_DecisionType fail) : base(entity) {
            _confirm = confirm;
            _fail = fail;

            _alertTimerState = entity.GetValue<IReactiveVariable<float>>(Ai_Api.Ai_AlertTimerState);
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            // The timer is never reset here. After it expires it keeps falling below zero, so the
            // decision is issued again on every later tick this node runs.
            _alertTimerState.Value -= deltaTime;
            if (_alertTimerState.Value <= 0) {
                if (Ai_UseCase.Ai_HasValidTarget(OwnerEntity)) {
                    Ai_UseCase.Ai_NewDecision(OwnerEntity, _confirm);
                } else {
                    Ai_UseCase.Ai_NewDecision(OwnerEntity, _fail);
                }
            }
            return YuAiBtResult.Success;
        }
    }
}
