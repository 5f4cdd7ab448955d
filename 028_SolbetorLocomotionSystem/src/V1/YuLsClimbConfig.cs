/*
 * Tuning values for ledge climbing, stored as a ScriptableObject asset and created from the
 * Solbetor create menu with the class name as the default file name. The fields are plain public
 * values with no range checks, grouped under inspector headers.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Locomotion.System.V1
{
    [CreateAssetMenu(
        fileName = nameof(YuLsClimbConfig),
        menuName = "Solbetor/New " + nameof(YuLsClimbConfig))]
    public sealed class YuLsClimbConfig : TaltaLorScriptableObject
    {
        /// <summary>
        /// Side move lengths of one hang type, their shortest allowed step and the sample spacing.
        /// </summary>
        [global::System.Serializable]
        public class YuLsClimbHangLength
        {
            /// <summary>
            /// By default a jump reaches three times as far as a shimmy on each side (1.5 against
            /// 0.5).
            /// </summary>
            public float shimmyLeftLength = 0.5f;
            public float shimmyRightLength = 0.5f;
            public float jumpLeftLength = 1.5f;
            public float jumpRightLength = 1.5f;
            public float shimmyMinStep = 0.1f;
            public float jumpMinStep = 0.5f;
            public float shimmyStepPrecision = 0.1f;
            public float jumpStepPrecision = 0.1f;
        }

        [Header("Debug")]
        public float debugDuration = 2f;
        [Header("Wall")]
        public float wallForwardAngleLimit = 30f;
        [Header("Hands")]
        public Vector3 freeHandReferenceOffset = new Vector3(0f, 1.9f, 0.7f);
        public Vector3 bracedHandReferenceOffset = new Vector3(0f, 1.7f, 0.7f);
        public float handReferenceRadius = 0.15f;
        /// <summary>
        /// Each hang type has its own shimmy and jump lengths, so free and braced hangs can reach
        /// different distances.
        /// </summary>
        public YuLsClimbHangLength freeHangLength;
        public YuLsClimbHangLength bracedHangLength;
        [Header("Enter As Drop")]
        public float enterAsDropCastUpOffset = 0.5f;
        public float enterAsDropCastForwardOffset = 0.5f;
        public float enterAsDropCastDistance = 1f;
        public float enterAsDropWallSnapOffset = 0.4f;
        /// <summary>
        /// These defaults are the negatives of the hand reference heights (-1.9 free, -1.7 braced).
        /// The climb-up snap offsets below use the same heights with a positive sign.
        /// </summary>
        public float enterAsDropFreeHangSnapUpOffset = -1.9f;
        public float enterAsDropFreeHangSnapForwardOffset = 0f;
        public float enterAsDropBracedHangSnapUpOffset = -1.7f;
        public float enterAsDropBracedHangSnapForwardOffset = 0f;
        [Header("Enter As Falling")]
        public float enterAsFallingWallSnapOffset = 0.55f;
        public float enterAsFallingSnapUpOffset = 0f;
        public float enterAsFallingHandOffset = 1.9f;
        public float enterAsFallingForwardOffset = 0f;
        public float enterAsFallingDistance = 1f;
        public float enterAsFallingLedgeSize = 0.3f;
        [Header("Exit To Climb Up")]
        public float exitToClimbUpFreeHangSnapUpOffset = 1.9f;
        public float exitToClimbUpFreeHangSnapForwardOffset = 0.8f;
        public float exitToClimbUpBracedHangSnapUpOffset = 1.7f;
        public float exitToClimbUpBracedHangSnapForwardOffset = 0.8f;
    }
}
