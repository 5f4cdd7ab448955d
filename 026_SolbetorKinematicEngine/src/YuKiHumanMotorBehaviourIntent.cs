using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// One frame's movement request for the human motor: world move direction (length up to one),
    /// facing, gait holds and the jump press.
    /// </summary>
    public struct YuKiHumanMotorBehaviourIntent
    {
        public TaltaLorRotationMode RotationMode;
        public Vector3 MoveDirection;
        public Vector3 RotateDirection;
        public bool IsMoveSprint;
        public bool IsMoveWalk;
        public bool IsJumpDown;

        public bool IsSprintHold { get => IsMoveSprint; set => IsMoveSprint = value; }
        public bool IsWalkHold { get => IsMoveWalk; set => IsMoveWalk = value; }
    }
}
