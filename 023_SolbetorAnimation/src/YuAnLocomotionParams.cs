/*
 * Caches the Animator parameter hashes used by the locomotion controller, so parameters are set by
 * integer ID rather than by string. The enums give the integer values that get written into those
 * parameters.
 */
using UnityEngine;

namespace Solbetor.Animation
{
    public static class YuAnLocomotionParams
    {
        public static readonly int StanceMode = Animator.StringToHash("StanceMode");
        public static readonly int RotationMode = Animator.StringToHash("RotationMode");
        public static readonly int VelocityBlend = Animator.StringToHash("VelocityBlend");
        public static readonly int LookingBlendX = Animator.StringToHash("LookingBlendX");
        public static readonly int LookingBlendY = Animator.StringToHash("LookingBlendY");

        // Standing Idle Hash
        public static readonly int IdleIndex = Animator.StringToHash("IdleIndex");
        public static readonly int SprintMode = Animator.StringToHash("SprintMode");

        public static readonly int JumpTrigger = Animator.StringToHash("JumpTrigger");
        public static readonly int IsLanded = Animator.StringToHash("IsLanded");
        public static readonly int IsLeaveStableGround = Animator.StringToHash("IsLeaveStableGround");
    }

    /// <summary>見た目の向きを決める方式。</summary>
    public enum YuAnRotationMode
    {
        /// <summary>
        /// The example casts this value to float for the RotationMode parameter, so the animator
        /// sees 0 or 1.
        /// </summary>
        VelocityDirection = 0,
        LookingDirection = 1,
    }

    public enum YuAnStanceMode
    {
        /// <summary>
        /// These values are what the StanceMode float carries; the example writes 0, which is
        /// Standing.
        /// </summary>
        Standing = 0,
        Crouching = 1,
        Swimming = 2
    };

    public enum YuAnSprintMode
    {
        /// <summary>
        /// The example writes 0 to the SprintMode parameter, which is Default.
        /// </summary>
        Default = 0,
        Impulse = 1
    }
}
