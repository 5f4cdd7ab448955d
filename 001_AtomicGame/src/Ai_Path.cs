/*
 * Follows a navmesh path to a target. The first FollowToTargetUpdate after construction or Reset
 * computes the path once into a corner list and NavMeshPath held by the entity. Each later call
 * steers toward the first corner still outside the stopping distance, blended with avoidance,
 * through the move and rotate commands. The state moves from None to Moving to Reached; reaching
 * the end sends no stop command, and a changed target needs Reset before the path is recomputed.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using UnityEngine.AI;

namespace Atomic.Game {
    public class Ai_Path {
        public enum Ai_PathState {
            None,
            Moving,
            Reached
        }

        protected readonly ICommand<Vector3> _moveCommand;
        protected readonly ICommand<Vector3> _rotateCommand;
        private readonly int _agentTypeId;
        private readonly List<Vector3> _cornerList;
        private readonly NavMeshPath _path;
        private readonly IValue<float> _pointStoppingDistance;
        /// <summary>
        /// Set on the first follow call and cleared only by Reset, so a path is calculated at most
        /// once between resets.
        /// </summary>
        private bool _pathCalclulated;
        private readonly Transform _from;
        private Ai_PathState _aiPathState;
        private readonly Ai_Avoidance _avoidance;

        public Ai_PathState PathState => _aiPathState;

        public Ai_Path(
            IGameEntity entity
            , Transform from
            , ICommand<Vector3> moveCommand
            , ICommand<Vector3> rotateCommand
        ) {
            _from = from;
            _moveCommand = moveCommand;
            _rotateCommand = rotateCommand;

            _avoidance = entity.GetValue<Ai_Avoidance>(Ai_Api.Ai_Avoidance);
            _agentTypeId = entity.GetValue<int>(Ai_Api.Ai_NavMeshAgentTypeId);
            _cornerList = entity.GetValue<List<Vector3>>(Ai_Api.Ai_NavMeshCorners);
            _path = entity.GetValue<NavMeshPath>(Ai_Api.Ai_NavMeshPath);
            _pointStoppingDistance = entity.GetValue<IValue<float>>(Ai_Api.Ai_PointStoppingDistance);
            HardReset();
        }

        private void HardReset() {
            _aiPathState = Ai_PathState.None;
            _cornerList.Clear();
        }

        // 타겟 바뀌거나 경로 재계산 필요할 때
        public void Reset() {
            if (!_pathCalclulated) return;
            _pathCalclulated = false;
            HardReset();
        }

        public void FollowToTargetUpdate(Vector3 targetPosition) {
            if (!_pathCalclulated) {
                _pathCalclulated = true;
                HardReset();
                if (
                    Ai_NavMesh_UseCase.TryCalcPath(
                        _path
                        , _agentTypeId
                        , _from.position
                        , targetPosition
                        , out var corners
                    )
                ) {
                    _cornerList.AddRange(corners);
                    // Corners [A, B, C] become [B, C]; a single-corner path keeps its one corner.
                    if (_cornerList.Count > 1) {
                        _cornerList.RemoveAt(0); // 첫 corner는 “현재 위치에서 보이는 점” 이라서 버림
                    }

                    // If calculation fails or yields no corners, the state stays None while the
                    // flag stays set, so there is no retry until Reset.
                    if (_cornerList.Count > 0) {
                        _aiPathState = Ai_PathState.Moving;
                    }
                }
            }

            if (_pathCalclulated == false || _aiPathState == Ai_PathState.None) return;
            MoveByCorners();
        }

        public void MoveByCorners() {
            if (_cornerList == null || _cornerList.Count == 0) {
                _aiPathState = Ai_PathState.None;
                return;
            }

            var stoppingDistance = _pointStoppingDistance.Value;
            var sqrStoppingDistance = stoppingDistance * stoppingDistance;
            // Corners already within the stopping distance are dropped in the same call, so the
            // agent never steers at a point it has reached.
            while (_cornerList.Count > 0) {
                var pos = _from.position;
                var next = _cornerList[0];

                var dir = next - pos;
                dir.y = 0f;

                if (dir.sqrMagnitude > sqrStoppingDistance) {
                    var moveDir = dir.normalized;
                    // Example: moveDir (1,0,0) plus avoidance (0,0,0.5) normalizes to about
                    // (0.894,0,0.447).
                    moveDir += _avoidance.CalculateAvoidance(moveDir);
                    moveDir.Normalize();
                    _rotateCommand.Invoke(moveDir);
                    _moveCommand.Invoke(moveDir);
                    return;
                }

                _cornerList.RemoveAt(0);
            }

            // Reached lasts only until the next follow call, which finds the list empty and sets
            // the state back to None.
            _aiPathState = Ai_PathState.Reached;
        }
    }
}
