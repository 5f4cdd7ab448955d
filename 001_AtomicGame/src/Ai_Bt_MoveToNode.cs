/*
 * Behaviour-tree leaf that walks the entity straight toward the current patrol waypoint. On entry
 * it applies the configured patrol gait. Each update it issues rotate and move commands along the
 * flat direction and reports Success once inside the stopping distance. It steers directly,
 * without a navmesh path or avoidance.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_MoveToNode : Ai_Bt_BaseNode {
        private readonly IReactiveVariable<int> _waypointIndex;
        private readonly Transform _transform;
        private readonly ICommand<Vector3> _rotateCommand;
        private readonly IValue<float> _stoppingDistance;
        private readonly ICommand<Vector3> _moveCommand;
        private readonly ICommand<GameGaitMode> _gaitModeCommand;
        private readonly IReactiveVariable<Ai_PatrolRoute> _patrolRoute;
        private readonly IValue<GameGaitMode> _gaitMode;

        public Ai_Bt_MoveToNode(IGameEntity entity) : base(entity) {
            _gaitMode = entity.GetValue<IValue<GameGaitMode>>(Ai_Api.Ai_PatrolGaitMode);
            _transform = entity.GetTransform();
            _moveCommand = entity.GetMoveCommand();
            _rotateCommand = entity.GetRotateCommand();
            _gaitModeCommand = entity.GetGaitModeCommand();
            _patrolRoute = entity.GetValue<IReactiveVariable<Ai_PatrolRoute>>(Ai_Api.Ai_PatrolRoute);
            _waypointIndex = entity.GetValue<IReactiveVariable<int>>(Ai_Api.Ai_PatrolIndex);
            _stoppingDistance = entity.GetValue<IValue<float>>(Ai_Api.Ai_PointStoppingDistance);
        }

        protected override void OnEnter() {
            _gaitModeCommand.Invoke(_gaitMode.Value);
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) return YuAiBtResult.Failure;

            // An index outside the route, including any index on an empty route, fails the node.
            if (_waypointIndex.Value < 0 || _waypointIndex.Value >= _patrolRoute.Value.Points.Count)
                return YuAiBtResult.Failure;

            var dir = (_patrolRoute.Value.Points[_waypointIndex.Value].Position - _transform.position);
            dir.y = 0;
            var stopDistance = _stoppingDistance.Value;
            // Compares squared flat distances: a stopping distance of 0.5 succeeds within 0.25
            // squared units, with height ignored.
            if (dir.sqrMagnitude <= stopDistance * stopDistance) {
                return YuAiBtResult.Success;
            }
            // Rotation and movement use the same unit direction every tick until the waypoint is
            // reached.
            _rotateCommand.Invoke(dir.normalized);
            _moveCommand.Invoke(dir.normalized);
            return YuAiBtResult.Running;
        }
    }
}
