using Atomic.Elements;
using Atomic.Entities;
using Solbetor.Core;
using UnityEngine;

namespace Atomic.Game {
    /// <summary>
    /// Makes the decisions while Ai_Condition holds: samples vision every random target-sensor
    /// cooldown, and with flee enabled, the flee sensor every random flee cooldown.
    /// </summary>
    public sealed class Ai_Reasoner : IGameEntityInit, IGameEntityFixedTick {
        private IExpression<bool> _condition;
        private Ai_VisionSensorController _vision;
        private IReactiveVariable<IGameEntity> _target;
        private TaltaLorRandomCooldown _targetCooldown;
        private TaltaLorRandomCooldown _fleeCooldown;

        public void Init(IGameEntity entity) {
            _condition = entity.GetValue(Ai_Api.Ai_Condition);
            _vision = entity.GetValue(Ai_Api.Ai_VisionSensor);
            _target = entity.GetValue(Ai_Api.Ai_Target);
            _targetCooldown = RandomCooldown(entity, Ai_Api.Ai_TargetSensorCooldownMin, Ai_Api.Ai_TargetSensorCooldownMax);
            _fleeCooldown = RandomCooldown(entity, Ai_Api.Ai_FleeSensorCooldownMin, Ai_Api.Ai_FleeSensorCooldownMax);
        }

        public void FixedTick(IGameEntity entity, float deltaTime) {
            if (!_condition.Invoke()) return;

            _targetCooldown.Tick(deltaTime);
            if (_targetCooldown.IsCompleted()) {
                _targetCooldown.ResetTime();
                SenseTarget(entity);
            }

            if (!entity.GetValue(Ai_Api.Ai_FleeEnabled).Value) return;
            _fleeCooldown.Tick(deltaTime);
            if (_fleeCooldown.IsCompleted()) {
                _fleeCooldown.ResetTime();
                SenseFlee(entity);
            }
        }

        private static TaltaLorRandomCooldown RandomCooldown(IGameEntity entity, ValueKey<IGameEntity, IValue<float>> min, ValueKey<IGameEntity, IValue<float>> max) {
            return new TaltaLorRandomCooldown(entity.GetValue(min).Value, entity.GetValue(max).Value);
        }

        /// <summary>
        /// A living game entity in sight becomes the target and takes Idle or Patrol to Alert; with
        /// none in sight the target is cleared, and Combat turns to Search.
        /// </summary>
        private void SenseTarget(IGameEntity entity) {
            IGameEntity seen = null;
            if (_vision.OverlapTargets()) {
                foreach (var t in _vision.Targets) {
                    if (t.TryGetComponent<IGameEntity>(out var candidate) && candidate.TryGetIsAlive(out var isAlive) && isAlive.Invoke()) {
                        seen = candidate;
                        break;
                    }
                }
            }
            _target.Value = seen;

            var decision = entity.GetValue(Ai_Api.Ai_DecisionId).Value;
            if (seen != null && (decision == Ai_DecisionType.Idle.ToId() || decision == Ai_DecisionType.Patrol.ToId())) {
                entity.Ai_NewDecision(Ai_DecisionType.Alert);
            } else if (seen == null && decision == Ai_DecisionType.Combat.ToId()) {
                entity.Ai_NewDecision(Ai_DecisionType.Search);
            }
        }

        /// <summary>
        /// A hit within the flee radius becomes the flee source; the destination lies the safe
        /// distance from it, on the far side of the entity.
        /// </summary>
        private void SenseFlee(IGameEntity entity) {
            if (entity.GetValue(Ai_Api.Ai_DecisionId).Value == Ai_DecisionType.Flee.ToId()) return;
            var radius = entity.GetValue(Ai_Api.Ai_FleeSensorRadius).Value;
            if (!_vision.OverlapTargets(radius, entity.GetValue(Ai_Api.Ai_FleeOverlapCondition).Value)) return;

            var transform = entity.GetTransform();
            var source = _vision.Targets[0].position;
            var away = (transform.position - source).ExtWithZeroY();
            if (away.sqrMagnitude <= Mathf.Epsilon) away = -transform.forward;

            entity.GetValue(Ai_Api.Ai_FleeSourcePoint).Value = source;
            entity.GetValue(Ai_Api.Ai_FleeDestination).Value = source + away.normalized * entity.GetValue(Ai_Api.Ai_FleeSafeDistance).Value;
            entity.Ai_NewDecision(Ai_DecisionType.Flee);
        }
    }
}
