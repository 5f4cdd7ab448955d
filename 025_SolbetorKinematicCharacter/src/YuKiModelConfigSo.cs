/*
 * Asset describing a character model: prefabs, animator override and avatar, standing and
 * crouching capsule sizes, follow points and movement speeds. YuKiCrouchModule reads
 * colliderCapsuleRadius together with either colliderCapsuleHeight or colliderCapsuleCrouchHeight.
 */
using UnityEngine;
using Solbetor.Common.Module;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    [CreateAssetMenu(
        fileName = nameof(YuKiModelConfigSo), 
        menuName = nameof(Solbetor) + "/" + "KinematicCharacter" + "/" + "New " + nameof(YuKiModelConfigSo)
    )]
    public class YuKiModelConfigSo : TaltaLorScriptableObject
    {
        [Header("Prefabs")]
        public Transform modelPrefab;
        public Transform[] childrenPrefabs;
        public TaltaLorWeaponEffectBaseSo[] weaponEffects;
        
        [Header("Animator")]
        public AnimatorOverrideController animatorController;
        public Avatar avatar;
        
        [Header("Physics")]
        public bool isHumanRagdollAutoBuild = true;
        /// <summary>
        /// The same radius is used for both the standing and the crouched capsule.
        /// </summary>
        public float colliderCapsuleRadius = 0.35f;
        public float colliderCapsuleHeight = 1.8f;
        public float colliderCapsuleYOffset = 0.9f;
        /// <summary>
        /// Applied when crouching; standing restores colliderCapsuleHeight.
        /// </summary>
        public float colliderCapsuleCrouchHeight = 1.5f;
        public float colliderCapsuleCrouchYOffset = 0.75f;
        
        [Header("Offset Points")]
        public Vector3 followPoint = new Vector3(0f, 1.5f, 0f);
        public Vector3 aimFollowPoint = new Vector3(1f, 1.5f, 0f);
        
        [Header("Speed")]
        public float speedWalkCrouch = 1f;
        public float speedWalk = 1.2f;
        public float speedRun = 3.125f;
        public float speedSprint = 5f;
    }
}
