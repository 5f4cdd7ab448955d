/*
 * Tunable mantle values kept in an asset created from the asset menu: a debug duration, the IK
 * hand offset and weight smoothing, and the root-motion cast distance and snap limits.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Locomotion.System.V1
{
    [CreateAssetMenu(
        fileName = nameof(YuLsMantleConfig),
        menuName = "Solbetor/New " + nameof(YuLsMantleConfig))]
    public sealed class YuLsMantleConfig : TaltaLorScriptableObject
    {
        [Header("Debug")]
        public float debugDuration = 2f;
        // IK
        [Header("Inverse Kinematic")]
        public float ikHandForwardOffset = 0.15f;
        public float ikSmoothWeightTime = 0.08f;
        // Root
        [Header("Root Motion")]
        public float rmCastFrontDistance = 0.1f;
        public float rmAngleToSnap = 35f;
        public float rmSpeedToSnap = 10f;
    }
}
