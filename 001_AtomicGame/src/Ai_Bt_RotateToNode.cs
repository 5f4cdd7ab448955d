/*
 * Behaviour-tree leaf that turns the entity on the spot to face the current patrol waypoint. It
 * issues a rotate command each update and succeeds once the flat forward vector lines up with the
 * waypoint direction.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_RotateToNode : Ai_Bt_BaseNode {
        private readonly IReactiveVariable<int> _waypointIndex;
        private readonly Transform _transform;
        private readonly ICommand<Vector3> _rotateCommand;
        private readonly IReactiveVariable<Ai_PatrolRoute> _patrolRoute;

        public Ai_Bt_RotateToNode(IGameEntity entity) : base(entity) {
            _transform = entity.GetTransform();
            _rotateCommand = entity.GetRotateCommand();
            _patrolRoute = entity.GetValue<IReactiveVariable<Ai_PatrolRoute>>(Ai_Api.Ai_PatrolRoute);
            _waypointIndex = entity.GetValue<IReactiveVariable<int>>(Ai_Api.Ai_PatrolIndex);
        }

        protected override void OnEnter() { }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) return YuAiBtResult.Failure;
            // Out-of-range indices, and any index on an empty route, fail the node.
            if (_waypointIndex.Value < 0 || _waypointIndex.Value >= _patrolRoute.Value.Points.Count)
                return YuAiBtResult.Failure;

            var patrolPoint = _patrolRoute.Value.Points[_waypointIndex.Value];
            var dir = (patrolPoint.Position - _transform.position);
            dir.y = 0f;
            var magSq = dir.sqrMagnitude;
            // Within 0.01 units horizontally there is no usable direction, so the node counts as
            // done.
            if (magSq <= 0.0001f) return YuAiBtResult.Success;

            var mag = Mathf.Sqrt(magSq);
            dir /= mag;
            _rotateCommand.Invoke(dir.normalized);

            var forward = _transform.forward;
            forward.y = 0f;
            forward.Normalize();

            // A dot of at least 0.999 means within about 2.6 degrees; until then the node keeps
            // running and rotating.
            var aligned = Vector3.Dot(forward, dir) >= 0.999f;
            return aligned
                ? YuAiBtResult.Success
                : YuAiBtResult.Running;
        }
    }
}
