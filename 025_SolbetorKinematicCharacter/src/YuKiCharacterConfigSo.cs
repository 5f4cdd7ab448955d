/*
 * Holds a character's tuning values as an asset that the Create menu can make; YuKiCharacter
 * clones it before use, so runtime changes do not alter the asset.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    [CreateAssetMenu(fileName = nameof(YuKiCharacterConfigSo), menuName = "Solbetor/KinematicCharacter/New " + nameof(YuKiCharacterConfigSo))]
    public class YuKiCharacterConfigSo : TaltaLorScriptableObject
    {
        [Header("Locomotion")]
        public YuKiLocomotionState locomotionState;
        public YuKiLocomotionMovementState locomotionMovementState;
        public float velocityDrag;
        public float jumpScalableForwardSpeed;

        /// <summary>
        /// During Awake, each prefab is passed to ExtFindOrCreate under the character's features
        /// transform.
        /// </summary>
        [Header("Features")]
        public Transform[] featuresPrefabs;

        [Header("Gravity")]
        public Vector3 gravity = new Vector3(0, -30f, 0);

        [Header("Movement")]
        public float maxStableMoveSpeed = 10f;

        public float stableMovementSharpness = 100f;
        public float maxAirMoveSpeed = 10f;
        public float airAccelerationSpeed = 30f;

        [Header("Rotation")]
        public YuKiOrientationMethod orientationMethod = YuKiOrientationMethod.TowardsMovement;

        /// <summary>
        /// The rotation module uses this as k in 1 - exp(-k·dt): 20 at a 0.02 s step turns about a
        /// third of the remaining angle, and 0 disables turning toward the rotate direction.
        /// </summary>
        public float orientationSharpness = 20f;
        public YuKiBonusOrientationMethod bonusOrientationMethod = YuKiBonusOrientationMethod.TowardsGravity;
        /// <summary>
        /// Same formula for the up-axis tilt; 0 gives a blend of 0, so the up axis stays put.
        /// </summary>
        public float bonusOrientationSharpness = 20f;

        [Header("Crouch")]
        public bool crouchIsEnabled = true;

        [Header("Jump")]
        public bool jumpIsEnabled = true;
        public bool allowJumpingWhenSliding = true;
        public bool allowDoubleJump = true;
        public bool allowWallJump = true;
        public float jumpUpSpeed = 10f;
        public float jumpPreGroundingGraceTime = 0.1f;
        public float jumpPostGroundingGraceTime = 0.1f;
    }
}
