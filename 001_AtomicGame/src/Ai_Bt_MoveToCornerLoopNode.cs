/*
 * A behaviour-tree node that steers an entity through a list of path corners stored on the entity,
 * one corner per stretch of updates. On entering it sets the patrol gait and starts at corner
 * index 1. Each update heads toward the current corner on the ground plane, with avoidance mixed
 * in, and returns Running. Once the entity is within stopping distance it moves on to the next
 * corner, and after the last corner it returns Success.
 */
using Atomic.Elements;
using Atomic.Entities;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game
{
    public class Ai_Bt_MoveToCornerLoopNode : Ai_Bt_BaseNode
    {
        private readonly Transform _transform;
        private readonly ICommand<Vector3> _rotateCommand;
        private readonly ICommand<Vector3> _moveCommand;
        private readonly ICommand<GameGaitMode> _gaitModeCommand;
        private readonly IValue<float> _pointStoppingDistance;

        private readonly List<Vector3> _cornerList;
        private int _cornerIndex;
        private readonly IValue<GameGaitMode> _gaitMode;
        private readonly Ai_Avoidance _avoidance;

        public Ai_Bt_MoveToCornerLoopNode(IGameEntity entity) : base(entity)
        {
            _transform = GameEntityAPI.GetTransform(entity);
            _gaitMode = entity.GetValue(Ai_Api.Ai_PatrolGaitMode);
            _moveCommand = GameEntityAPI.GetMoveCommand(entity);
            _rotateCommand = GameEntityAPI.GetRotateCommand(entity);
            _gaitModeCommand = GameEntityAPI.GetGaitModeCommand(entity);
            _pointStoppingDistance = entity.GetValue(Ai_Api.Ai_PointStoppingDistance);
            _cornerList = entity.GetValue(Ai_Api.Ai_NavMeshCorners);
            _avoidance = entity.GetValue(Ai_Api.Ai_Avoidance);
        }

        protected override void OnEnter()
        {
            _gaitModeCommand.Invoke(_gaitMode.Value);
            // Index 0 is skipped, so travel starts at the second corner.
            _cornerIndex = 1;
        }

        protected override YuAiBtResult OnUpdate(float deltaTime)
        {
            if (!IsRunning)
                return YuAiBtResult.Failure;

            // With fewer than two corners there is no corner past the skipped first one.
            if (_cornerList.Count <= 1)
                return YuAiBtResult.Failure;

            // Squared values avoid a square root, e.g. a stopping distance of 0.5 compares against
            // 0.25.
            float stopSq = _pointStoppingDistance.Value * _pointStoppingDistance.Value;

            // Corners already reached are passed within the same update, so several close corners
            // can be skipped in one tick.
            while (_cornerIndex < _cornerList.Count)
            {
                Vector3 pos = _transform.position;
                Vector3 toTarget = _cornerList[_cornerIndex] - pos;
                // Height is dropped so the distance test and heading are horizontal only.
                toTarget.y = 0f;

                if (toTarget.sqrMagnitude > stopSq)
                {
                    Vector3 direction = toTarget.normalized;
                    direction += _avoidance.CalculateAvoidance(direction);
                    // Renormalised so the blended vector passed on stays unit length.
                    direction.Normalize();

                    _rotateCommand.Invoke(direction);
                    _moveCommand.Invoke(direction);
                    return YuAiBtResult.Running;
                }

                _cornerIndex++;
            }

            // The index stays past the end until OnEnter resets it.
            return YuAiBtResult.Success;
        }
    }
}
