/*
 * Shared chase logic for nodes that pursue the current target. On entry it applies the chase gait
 * and caches the target's transform. Each tick it moves straight toward the target on the
 * horizontal plane and always turns to face it. Stopping and resuming use hysteresis around a
 * stopping distance, and subclasses reuse CanMove and MoveDirect for their own movement.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public abstract class Ai_Bt_ChaseBaseNode : Ai_Bt_BaseNode {
        protected readonly IValue<bool>     _chaseEnabled;
        protected readonly IValue<float>    _chaseStoppingDistance;
        protected readonly IValue<float>    _chaseStoppingHysteresis;
        protected readonly Transform        _transform;
        protected readonly ICommand<Vector3> _moveCommand;
        protected readonly ICommand<Vector3> _rotateCommand;
        protected readonly ICommand<GameGaitMode> _gaitModeCommand;
        /// <summary>
        /// The stop and resume radii are squared once in the constructor and compared against
        /// squared distances. Later changes to the underlying values are not picked up.
        /// </summary>
        private readonly float _sqrStopDistance;
        private readonly float _sqrResumeDistance;

        private bool _isChasing;
        private readonly IValue<GameGaitMode>  _gaitMode;
        private readonly IReactiveVariable<IGameEntity> _target;
        protected Transform _targetTransform;

        public Ai_Bt_ChaseBaseNode(IGameEntity entity) : base(entity) {
            _gaitMode              = entity.GetValue<IValue<GameGaitMode>>(Ai_Api.Ai_ChaseGaitMode);
            _chaseEnabled          = entity.GetValue<IValue<bool>>(Ai_Api.Ai_ChaseEnabled);
            _chaseStoppingDistance = entity.GetValue<IValue<float>>(Ai_Api.Ai_ChaseStoppingDistance);
            _chaseStoppingHysteresis = entity.GetValue<IValue<float>>(Ai_Api.Ai_ChaseStoppingHysteresis);

            _transform         = entity.GetTransform();
            _moveCommand       = entity.GetMoveCommand();
            _rotateCommand     = entity.GetRotateCommand();
            _gaitModeCommand   = entity.GetGaitModeCommand();

            _target = entity.GetValue<IReactiveVariable<IGameEntity>>(Ai_Api.Ai_Target);

            float stop = _chaseStoppingDistance.Value;
            // With stop 2 and hysteresis 1, chasing stops at a distance of 2 or less and resumes
            // only beyond 3. The squared limits are 4 and 9.
            float resume = stop + _chaseStoppingHysteresis.Value;
            _sqrStopDistance = stop * stop;
            _sqrResumeDistance = resume * resume;
        }

        protected override void OnEnter() {
            _gaitModeCommand.Invoke(_gaitMode.Value);
            // A null target leaves the transform null, and CanMove then reports no movement with a
            // zero direction.
            _targetTransform = _target.Value?.GetTransform();
        }

        protected bool CanMove(out Vector3 dir) {
            if (_targetTransform == null) {
                dir = Vector3.zero;
                return false;
            }

            dir = _targetTransform.position - _transform.position;

            dir.y = 0;
            float sqrDist = dir.sqrMagnitude;
            // _isChasing starts false, so a fresh node begins moving only once the target is
            // beyond the resume radius. Between the two radii, the previous state holds.
            if (_isChasing) {
                if (sqrDist <= _sqrStopDistance) {
                    _isChasing = false;
                }
            } else {
                if (sqrDist > _sqrResumeDistance) {
                    _isChasing = true;
                }
            }

            return _isChasing;
        }

        protected void MoveDirect() {
            if (CanMove(out Vector3 dir)) {
                // The move command gets a unit vector, so speed does not grow with distance.
                dir = dir.normalized;
                _moveCommand.Invoke(dir);
            }

            // Rotation runs even when not moving. The direction is then the raw offset, or zero
            // when there is no target.
            _rotateCommand.Invoke(dir);
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            // When chasing is disabled, the node succeeds without moving, so later nodes in the
            // sequence still run.
            if (!_chaseEnabled.Value) {
                return YuAiBtResult.Success;
            }

            MoveDirect();

            return YuAiBtResult.Success;
        }
    }
}
