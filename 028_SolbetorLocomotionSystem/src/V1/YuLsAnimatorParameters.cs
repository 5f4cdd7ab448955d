/*
 * Animator parameter ids hashed once with Animator.StringToHash when the class initializes, so
 * per-frame Set calls pass ints rather than strings. The strings must match the controller's
 * parameter names exactly.
 */
using UnityEngine;

namespace Solbetor.Locomotion.System.V1
{
    // Animator Parameters
    public static class YuLsAnimatorParameters
    {
        /// <summary>
        /// A trigger set only on stance changes that do not involve Climbing.
        /// </summary>
        public static readonly int TriggerStanceChanged = Animator.StringToHash("TriggerStanceChanged");
        public static readonly int StanceMode = Animator.StringToHash("StanceMode");
        public static readonly int BasedRotationMode = Animator.StringToHash("BasedRotationMode");
        public static readonly int GaitMode = Animator.StringToHash("GaitMode");
        /// <summary>
        /// These four are written with damping each LateTick; the mode parameters above are written
        /// directly.
        /// </summary>
        public static readonly int MoveBlend = Animator.StringToHash("MoveBlend");
        public static readonly int MoveLean = Animator.StringToHash("MoveLean");
        public static readonly int MoveBlendX = Animator.StringToHash("MoveBlendX");
        public static readonly int MoveBlendY = Animator.StringToHash("MoveBlendY");

        /// <summary>
        /// Bools that are always set as opposites each LateTick.
        /// </summary>
        public static readonly int ToLocomotion = Animator.StringToHash("ToLocomotion");
        public static readonly int ToFalling = Animator.StringToHash("ToFalling");
        
        public static readonly int CurveHeight = Animator.StringToHash("CurveHeight");
        public static readonly int CurveIkLh = Animator.StringToHash("CurveIkLh");
        public static readonly int CurveIkRh = Animator.StringToHash("CurveIkRh");
        public static readonly int CurveIkLf = Animator.StringToHash("CurveIkLf");
        public static readonly int CurveIkRf = Animator.StringToHash("CurveIkRf");
    }
}
