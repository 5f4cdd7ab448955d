/*
 * Turns the owner toward its target and fires the attack command when four checks pass: the target
 * is within a distance band, the attack cooldown has elapsed, both entities are alive, and the
 * target is inside a forward cone. The distance band uses hysteresis, so an attack state that has
 * started survives small moves across the edges. The target's transform is cached in OnEnter, and
 * every tick reads it.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_AttackNode : Ai_Bt_BaseNode {
        readonly IValue<bool> _attackEnabled;
        readonly IValue<float> _attackMinDistance;
        readonly IValue<float> _attackMaxDistance;
        readonly IValue<float> _attackHysteresis;
        readonly IValue<float> _attackAngle;
        readonly Transform _transform;
        private Transform _targetTransform;
        private bool _isAttacking;

        /// <summary>
        /// Squared limits are fixed in the constructor, so later changes to the distance or
        /// hysteresis values have no effect on this node. Distances are compared against the
        /// squared magnitude, which avoids a square root.
        /// </summary>
        private readonly float _sqrMinEnterDistance;
        private readonly float _sqrMinExitDistance;
        private readonly float _sqrMaxEnterDistance;
        private readonly float _sqrMaxExitDistance;
        private readonly float _attackDotThreshold;
        private readonly ICommand<Vector3> _rotateCommand;

        private readonly IReactiveVariable<IGameEntity> _targetEntity;

        private readonly IValue<float> _attackCooldown;
        private float _attackWaitTimer;

        public Ai_Bt_AttackNode(IGameEntity entity) : base(entity) {
            _rotateCommand = entity.GetRotateCommand();

            _attackEnabled = entity.GetValue<IValue<bool>>(Ai_Api.Ai_AttackEnabled);
            _attackMinDistance = entity.GetValue<IValue<float>>(Ai_Api.Ai_AttackMinDistance);
            _attackMaxDistance = entity.GetValue<IValue<float>>(Ai_Api.Ai_AttackMaxDistance);
            _attackHysteresis = entity.GetValue<IValue<float>>(Ai_Api.Ai_AttackHysteresis);
            _attackAngle = entity.GetValue<IValue<float>>(Ai_Api.Ai_AttackAngle);
            _attackCooldown = entity.GetValue<IValue<float>>(Ai_Api.Ai_AttackCooldown);

            _transform = entity.GetTransform();
            _targetEntity = entity.GetValue<IReactiveVariable<IGameEntity>>(Ai_Api.Ai_Target);

            float minEnter = _attackMinDistance.Value;
            float maxEnter = _attackMaxDistance.Value;
            float hysteresis = _attackHysteresis.Value;

            // With min 1, max 3 and hysteresis 0.5, attacking starts inside [1, 3]. It stops only
            // below 0.5 or above 3.5. The squared limits are then 1, 0.25, 9 and 12.25.
            float minExit = minEnter - hysteresis;
            float maxExit = maxEnter + hysteresis;

            _sqrMinEnterDistance = minEnter * minEnter;
            _sqrMinExitDistance = minExit * minExit;
            _sqrMaxEnterDistance = maxEnter * maxEnter;
            _sqrMaxExitDistance = maxExit * maxExit;

            // The cone is split in half on each side of forward. For an attack angle of 90, the
            // threshold is cos(45°) ≈ 0.707.
            _attackDotThreshold = Mathf.Cos(_attackAngle.Value * Mathf.Deg2Rad * 0.5f);
        }

        protected override void OnEnter() {
            // The transform is resolved only on entry, so a target change during a run is not seen
            // here until the node is entered again. A null target leaves the field null, and
            // CanAttackByDistance then returns false.
            _targetTransform = _targetEntity.Value?.GetTransform();
        }

        private bool CanAttackByDistance(out Vector3 dir) {
            if (_targetTransform == null) {
                dir = Vector3.zero;
                return false;
            }

            dir = _targetTransform.position - _transform.position;

            // Height is removed, so only horizontal distance and direction count.
            dir.y = 0;

            float sqrDist = dir.sqrMagnitude;

            // _isAttacking keeps its value between ticks. Inside the gap between the enter and
            // exit limits, the previous state holds.
            if (_isAttacking) {
                if (sqrDist < _sqrMinExitDistance || sqrDist > _sqrMaxExitDistance) {
                    _isAttacking = false;
                }
            }
            else {
                if (sqrDist >= _sqrMinEnterDistance && sqrDist <= _sqrMaxEnterDistance) {
                    _isAttacking = true;
                }
            }

            return _isAttacking;
        }

        private bool CanAttackByAngle(in Vector3 dir) {
            // When the target is at the same horizontal position as the owner, there is no
            // direction to test, so the angle check passes.
            if (dir.sqrMagnitude <= Mathf.Epsilon) {
                return true;
            }

            Vector3 forward = _transform.forward;
            forward.y = 0;
            forward.Normalize();

            Vector3 toTargetNormalized = dir.normalized;

            return Vector3.Dot(forward, toTargetNormalized) >= _attackDotThreshold;
        }

        private void TickCooldown(float deltaTime) {
            // The timer rests at zero once it has elapsed. It is clamped so that a large deltaTime
            // cannot leave a negative remainder.
            if (_attackWaitTimer <= 0f) {
                return;
            }

            _attackWaitTimer -= deltaTime;

            if (_attackWaitTimer < 0f) {
                _attackWaitTimer = 0f;
            }
        }

        private bool CanAttackByCooldown() {
            return _attackWaitTimer <= 0f;
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            // IsRunning comes from the base node. When it is false the node fails and does
            // nothing.
            if (!IsRunning) {
                return YuAiBtResult.Failure;
            }

            // When attacking is disabled, the node still succeeds, so the rest of the sequence is
            // not blocked.
            if (!_attackEnabled.Value) {
                return YuAiBtResult.Success;
            }

            TickCooldown(deltaTime);

            if (CanAttackByDistance(out Vector3 dir)) {
                // Rotation toward the target happens whenever the distance check passes, even on
                // ticks where the cooldown or angle stops the attack.
                _rotateCommand.Invoke(dir);

                if (CanAttackByCooldown()
                    && OwnerEntity.GetIsAlive().Invoke()
                    && _targetEntity.Value.GetIsAlive().Invoke()
                    && CanAttackByAngle(in dir)) {
                    // The cooldown restarts before the attack fires. It is counted down again by
                    // TickCooldown on the ticks that follow.
                    _attackWaitTimer = _attackCooldown.Value;
                    Debug.Log("Ai Attack");
                    OwnerEntity.GetAttackCommand().Invoke();
                }
            }

            return YuAiBtResult.Success;
        }
    }
}
