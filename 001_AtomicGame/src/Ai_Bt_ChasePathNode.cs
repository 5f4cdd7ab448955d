/*
 * Chases the target in one of two modes, chosen each tick by a capsule cast toward the target's
 * position. When the cast reports no obstacle, the node clears any path and moves directly using
 * the base class. When it reports an obstacle, it follows a path toward the target. Reaching the
 * end of that path switches the decision to Search. The base OnEnter still supplies the gait and
 * the cached target transform.
 */
using Atomic.Elements;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_ChasePathNode : Ai_Bt_ChaseBaseNode {
        private readonly Ai_Path _aiPath;
        private readonly IFunction<Vector3, bool> _capsuleCast;
        private bool _lastHasObstacle;

        public Ai_Bt_ChasePathNode(IGameEntity entity) : base(entity) {
            _aiPath = new Ai_Path(entity, _transform, _moveCommand, _rotateCommand);
            _capsuleCast = entity.GetCapsuleCast();
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) {
                return YuAiBtResult.Failure;
            }

            if (!_chaseEnabled.Value) {
                return YuAiBtResult.Success;
            }

            // The cast targets the transform cached in OnEnter, so this depends on a target having
            // existed when the node was entered.
            bool hasObstacle = _capsuleCast.Invoke(_targetTransform.position);
            if (hasObstacle != _lastHasObstacle) {
                // The log is written only on ticks where the mode flips, not on every frame.
                Debug.Log(hasObstacle ? "Combat Path" : "Combat Direct");
            }

            if (!hasObstacle) {
                // The path is reset whenever the direct line is clear, so any later obstacle
                // starts a fresh path.
                _aiPath.Reset();
                MoveDirect();
            } else {
                _aiPath.FollowToTargetUpdate(_targetTransform.position);

                // Reaching the path end with the obstacle still present means the target was not
                // reached directly. The decision moves to Search, and the path is cleared for the
                // next use.
                if (_aiPath.PathState == Ai_Path.Ai_PathState.Reached) {
                    Ai_UseCase.Ai_NewDecision(OwnerEntity, Ai_DecisionType.Search);
                    _aiPath.Reset();
                }
            }

            _lastHasObstacle = hasObstacle;

            return YuAiBtResult.Success;
        }
    }
}
