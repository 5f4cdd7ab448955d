/*
 * Types shared by character control: how the body turns, which camera view is active, and the
 * per-frame input snapshot handed to the character.
 */
#nullable disable
using UnityEngine;

namespace Solbetor.Kinematic.Character
{
    public enum YuKiOrientationMethod
    {
        TowardsLook,
        TowardsMovement,
        /// <summary>
        /// Alias of TowardsLook, so any check for TowardsLook also matches it.
        /// </summary>
        TowardsCamera = TowardsLook
    }

    public enum YuKiCameraViewMode
    {
        FirstPerson,
        ThirdPerson,
        TopDown
    }

    public struct YuKiCharacterInputs
    {
        public Vector3 MoveVector;
        public Vector3 LookVector;
        public bool IsJumpDown;
        public bool IsCrouchDown;
        public bool IsCrouchUp;
        public bool IsSprintDown;
        public bool IsWalkDown;
        public bool IsAttackPrimaryPressed;
        public bool IsAttackSecondaryDown;
    }
}
