/*
 * Tunable thresholds: walk, run and sprint speeds, which CalculateBlend1d needs in ascending order
 * (out of order yields 0). It also holds the blend value each speed maps to, and the multiplier
 * applied to purely sideways direction blends.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Animation
{
    [CreateAssetMenu(fileName = "YuAnSpeedBlendProfileConfig", menuName = "Solbetor/Animation/New YuAnSpeedBlendProfileConfig")]
    public sealed class YuAnSpeedBlendProfileConfig : TaltaLorScriptableObject
    {
        [Header("Speed")]
        public float speedWalk = 1.6f;
        public float speedRun = 4.0f;
        public float speedSprint = 6.7f;

        [Header("Blend")]
        public float blendToWalk = 1.0f;
        public float blendToRun = 2.0f;
        public float blendToSprint = 3.0f;
        public float blendHorizontalMultiplier = 3.0f;
    }
}
