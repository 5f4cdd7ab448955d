/*
 * Turns the owner toward the second entry of the entity's corner list on the horizontal plane. It
 * returns Running until the owner's flattened forward lines up with that direction, then Success.
 * It fails when fewer than two corners exist, which lets the patrol sequence stop when no usable
 * path was computed.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Ai;

namespace Atomic.Game {
    public class Ai_Bt_RotateToNextCornerNode : Ai_Bt_BaseNode {
        private readonly IReactiveVariable<int> _waypointIndex;
        private readonly Transform _transform;
        private readonly ICommand<Vector3> _rotateCommand;
        private readonly List<Vector3> _cornerList;

        public Ai_Bt_RotateToNextCornerNode(IGameEntity entity) : base(entity) {
            _transform = entity.GetTransform();
            _rotateCommand = entity.GetRotateCommand();

            _cornerList = entity.GetValue<List<Vector3>>(Ai_Api.Ai_NavMeshCorners);
        }

        protected override YuAiBtResult OnUpdate(float deltaTime) {
            if (!IsRunning) {
                return YuAiBtResult.Failure;
            }

            if (_cornerList.Count < 2) {
                return YuAiBtResult.Failure;
            }

            // Index 1 is used, so entry 0 is never aimed at.
            Vector3 dir = _cornerList[1] - _transform.position;
            dir.y = 0f;

            float sqrMagnitude = dir.sqrMagnitude;
            // When the corner is effectively at the owner's position, there is nothing to face, so
            // the node succeeds at once.
            if (sqrMagnitude <= 0.0001f) {
                return YuAiBtResult.Success;
            }

            // Dividing by the length normalises dir. The later dot product relies on this, since
            // it compares two unit vectors.
            dir /= Mathf.Sqrt(sqrMagnitude);
            _rotateCommand.Invoke(dir.normalized);

            Vector3 forward = _transform.forward;
            forward.y = 0f;
            forward.Normalize();

            // 0.999 corresponds to about 2.6 degrees between forward and the corner direction.
            // This is the tolerance for counting the rotation as finished.
            if (Vector3.Dot(forward, dir) >= 0.999f) {
                return YuAiBtResult.Success;
            }

            return YuAiBtResult.Running;
        }
    }
}
