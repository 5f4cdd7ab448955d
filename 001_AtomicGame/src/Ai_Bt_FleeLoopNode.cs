/*
 * Follows a path to the flee destination until it is reached. It returns Running while travelling,
 * so the sequence waits on this node, and Success on arrival. Movement and rotation go through the
 * commands inherited from the chase base, and the chase-enabled flag also gates fleeing.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_FleeLoopNode : Ai_Bt_ChaseBaseNode {
        private readonly Ai_Path _aiPath;
        private readonly IReactiveVariable<Vector3> _destination;
        private readonly IValue<GameGaitMode> _gameMode;

        public Ai_Bt_FleeLoopNode(IGameEntity entity) : base(entity) {
            _aiPath = new Ai_Path(entity, _transform, _moveCommand, _rotateCommand);

            _destination = entity.GetValue<IReactiveVariable<Vector3>>(Ai_Api.Ai_FleeDestination);
            _gameMode = entity.GetValue<IValue<GameGaitMode>>(Ai_Api.Ai_FleeGaitMode);
        }

        /// <summary>
        /// Replaces the base OnEnter entirely, so the chase gait and target transform are not set.
        /// The flee gait is used instead, and the path starts fresh on each entry.
        /// </summary>
        protected override void OnEnter() {
            _aiPath.Reset();
            _gaitModeCommand.Invoke(_gameMode.Value);
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) {
                return YuAiBtResult.Failure;
            }

            if (!_chaseEnabled.Value) {
                return YuAiBtResult.Success;
            }

            // The destination is read every tick, so changing it while fleeing redirects the path.
            _aiPath.FollowToTargetUpdate(_destination.Value);

            if (_aiPath.PathState == Ai_Path.Ai_PathState.Reached) {
                // Clearing the path on arrival means the next flee starts without leftover state.
                _aiPath.Reset();
                return YuAiBtResult.Success;
            }

            return YuAiBtResult.Running;
        }
    }
}
