/*
 * Asset holding a ranged weapon's setup: the model prefab, IK hand and elbow poses, nozzle pose,
 * effects, hit features, aim arc and recoil. TaltaLorShootWeapon applies it in Awake, and its
 * SaveToSo writes the poses back into it.
 */
using AudioEngine;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    [CreateAssetMenu(fileName = "TaltaLorShootConfigSo", menuName = "Solbetor/Common/IK/New TaltaLorShootConfigSo")]
    public class TaltaLorShootConfigSo : TaltaLorScriptableObject
    {
        [Header("Prefab")] 
        public Transform shootPrefab;
        
        [Header("IK")] 
        public Vector3 leftHandPos;
        /// <summary>
        /// Rotations are stored as quaternions so that they round-trip exactly with the targets'
        /// localRotation.
        /// </summary>
        public Quaternion leftHandRot;
        public Vector3 rightHandPos;
        public Quaternion rightHandRot;
        public Vector3 leftElbowPos;
        public Vector3 rightElbowPos;

        [Header("Nozzle")]
        public Vector3 nozzlePos;
        public Quaternion nozzleRot;

        [Header("Visual Effect")]
        public ParticleSystem vfxPrefab;
        public Vector3 vfxPos;
        /// <summary>
        /// Euler angles in degrees, converted with Quaternion.Euler when applied.
        /// </summary>
        public Vector3 vfxRot;
        public Vector3 vfxScale = Vector3.one;
        public float vfxStartDelay;

        [Header("Sound Effect")] 
        public AudioEventKey sfxKey;
        public float maxFrequency = 0.1f;

        [Header("Features")] 
        public TaltaLorWeaponConfigArgs weaponConfigArgs;
        
        [Header("Weapon")]
        public float arcDistance = 0.5f;
        public float shootCooldown = 0.2f; // time between shots
        public Vector3 weaponOffset = Vector3.zero;
        public Vector3 rayOffset = Vector3.zero;
        
        [Header("Recoil")]
        public Vector3 recoilOffset = new Vector3(0f, 0f, -0.05f);
        public float recoilDuration = 0.2f;
        public AnimationCurve recoilCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    }
}
