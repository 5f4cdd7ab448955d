/*
 * Asset holding melee weapon setup for both hands: prefabs, hand bone names, local position,
 * rotation and scale offsets, two attack definitions, and sound settings for each attack. Each
 * MeleeAttackItem ties an animation clip to several things: a visual effect placement, an overlap
 * capsule given by two end points and a radius, a delay before that capsule is cast, a stop-moving
 * flag, and the weapon config used on hit.
 */
using AudioEngine;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    [CreateAssetMenu(fileName = "TaltaLorMeleeConfigSo", menuName = "Solbetor/Common/IK/New TaltaLorMeleeConfigSo")]
    public class TaltaLorMeleeConfigSo : TaltaLorScriptableObject
    {
        public Transform leftMeleePrefab;
        public Vector3 leftHandPos;
        public Vector3 leftHandRot;

        public Transform rightMeleePrefab;
        public Vector3 rightHandPos;
        public Vector3 rightHandRot;

        [Header("Attacks")]
        public MeleeAttackItem attackPrimary;

        public MeleeAttackItem attackSecondary;

        [System.Serializable]
        public class MeleeAttackItem
        {
            public AnimationClip animClip;
            public float overrideClipLength;

            [Header("Visual Effect")]
            public ParticleSystem vfxPrefab;
            public Vector3 vfxPos;
            public Vector3 vfxRot;
            public float vfxStartDelay;

            [Header("Overlap Capsule")]
            public Vector3 overlapCapsuleStartPos;
            public Vector3 overlapCapsuleEndPos;
            public float overlapCapsuleCastDelay;

            [Header("Animation")]
            public bool isStopMoving = true;

            [Header("Features")]
            public TaltaLorWeaponConfigArgs weaponConfigArgs;

            /// <summary>
            /// Copies the clip's length into overrideClipLength and sets the capsule cast delay to
            /// half of it, so a 1.2 s clip gives 1.2 and 0.6. Without a clip, both values stay as
            /// they were.
            /// </summary>
            private void ExtractAnimLengthToCountDown()
            {
                if (animClip)
                {
                    overrideClipLength = animClip.length;
                    overlapCapsuleCastDelay = overrideClipLength / 2;
                }
            }

            public Vector3 vfxScale = Vector3.one;
            public float overlapCapsuleRadius = 0.15f;
        }

        [Header("Left")] public string leftHandBoneName = "hand_l";
        public Vector3 leftHandScale = Vector3.one;

        [Header("Right")] public string rightHandBoneName = "hand_r";
        public Vector3 rightHandScale = Vector3.one;

        [Header("Sound Primary Effect")]
        public AudioEventKey sfxPrimaryKey;
        public float sfxPrimaryStartDelay;
        public float sfxPrimaryMaxFrequency = 0.1f;

        [Header("Sound Secondary Effect")]
        public AudioEventKey sfxSecondaryKey;
        public float sfxSecondaryStartDelay;
        public float sfxSecondaryMaxFrequency = 0.1f;
    }
}
