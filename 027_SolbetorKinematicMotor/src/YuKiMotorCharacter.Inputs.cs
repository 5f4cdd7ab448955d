/*
 * Carries one frame of input for the motor as a value type. It holds reference forward and right
 * axes, move and rotate direction vectors, a calculated 2D move input, and boolean flags for gait,
 * jumping, rolling, crouching, vertical movement, interaction, no-clip and rotation-mode changes.
 */
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    public struct YuKimMotorInputs
    {
        public Vector3 ReferenceForward { get; set; }
        public Vector3 ReferenceRight { get; set; }
        public Vector3 MoveDirection { get; set; }
        public Vector3 RotateDirection { get; set; }
        public bool IsAiming { get; set; }
        public bool IsSprinting { get; set; }
        public bool IsWalking { get; set; }
        public bool IsJump { get; set; }
        public bool IsJumpHold { get; set; }
        public bool IsRoll { get; set; }

        /// <summary>
        /// Crouch press and release come as separate edge flags rather than one held state.
        /// </summary>
        public bool IsCrouchKeyDown { get; set; }
        public bool IsCrouchKeyUp { get; set; }

        public bool IsVerticalUpHold { get; set; }
        public bool IsVerticalDownHold { get; set; }
        public bool IsInteract { get; set; }
        public bool IsNoClip { get; set; }
        public bool IsChangeRotationMode { get; set; }
        public Vector2 CalcMoveInput { get; set; }
    }
}
