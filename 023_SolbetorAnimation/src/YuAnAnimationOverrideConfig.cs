/*
 * Asset bundling a base animator controller, a clip set and a speed blend profile. It turns
 * movement input and measured velocity into speeds and blend values. CalculateTargetSpeed picks
 * one of the profile's walk, run or sprint speeds from input. CalcAnimationState maps actual
 * velocity onto the profile's blend scale, optionally with a 2D direction blend, and packs the
 * result into a YuAnAnimationState. Both read the profile, so it must be assigned.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Animation
{
    [CreateAssetMenu(fileName = "YuAnAnimationOverrideConfig", menuName = "Solbetor/Animation/New YuAnAnimationOverrideConfig")]
    public sealed class YuAnAnimationOverrideConfig : TaltaLorScriptableObject
    {
        [SerializeField] private RuntimeAnimatorController _baseAnimatorController;
        [SerializeField] private YuAnAnimationSetConfig _animationSets;
        [SerializeField] private YuAnSpeedBlendProfileConfig _speedBlendProfile;
        
        [SerializeField] private bool _useLookingDirection;

        public RuntimeAnimatorController BaseAnimatorController => _baseAnimatorController;
        public YuAnAnimationSetConfig AnimationSets => _animationSets;

        /// <summary>
        /// Returns zero when the squared move length is below 0.0001. It returns walk when the look
        /// direction is flat-zero or isWalk is set, and sprint only when sprinting with purely
        /// forward input. Purely sideways input gives walk; everything else gives run, including
        /// backward and no relative input.
        /// </summary>
        public float CalculateTargetSpeed(Vector3 moveDirection, Vector3 lookDirection, bool isSprint, bool isWalk)
        {
            var hasMove = moveDirection.sqrMagnitude >= 0.0001f;
            if (!hasMove) return 0;

            // Only the horizontal look counts, so a straight up or down look falls back to walk
            // speed.
            lookDirection.y = 0f;
            var hasLookDir = lookDirection.sqrMagnitude >= 0.0001f;

            if (!hasLookDir)
                return _speedBlendProfile.speedWalk;

            var relativeInput = TaltaLorCharacter.CalcHorizontalInput(moveDirection, lookDirection);

            if (isWalk)
                return _speedBlendProfile.speedWalk;

            var zInput = relativeInput.y;
            var xInput = relativeInput.x;
            var isForward = zInput > 0f;
            // Exact comparisons: any non-zero z makes the input count as run, not strafe.
            var isStrafe = xInput != 0f && zInput == 0f;

            return isSprint && isForward && xInput == 0f
                ? _speedBlendProfile.speedSprint
                : isStrafe ? _speedBlendProfile.speedWalk : _speedBlendProfile.speedRun;
        }

        /// <summary>
        /// The looking blend stays zero unless _useLookingDirection is on and the mode is
        /// OrientTowardsOChar. IsGrounded comes back false.
        /// </summary>
        public YuAnAnimationState CalcAnimationState(TaltaLorRotationMode rotationMode, Vector3 velocity, Vector3 localVelocity)
        {
            var velocityBlend = CalculateBlend1d(velocity.magnitude);
            var lookingBlend = Vector2.zero;

            if (_useLookingDirection && rotationMode == TaltaLorRotationMode.OrientTowardsOChar)
                lookingBlend = CalculateBlend2dFreeDirection(localVelocity);

            return new YuAnAnimationState(velocityBlend, lookingBlend, rotationMode);
        }

        /// <summary>
        /// Piecewise linear map from speed to blend. With the default profile, speed 0.8 gives 0.5
        /// and 2.8 gives InverseLerp(1.6, 4.0) = 0.5, which is 1.5. Speed 5.35 gives 2.5, and
        /// anything at or above 6.7 gives 3.
        /// </summary>
        private float CalculateBlend1d(float realSpeed)
        {
            var playerSpeed = Mathf.Max(0f, realSpeed);

            var speedWalk = _speedBlendProfile.speedWalk;
            var speedRun = _speedBlendProfile.speedRun;
            var speedSprint = _speedBlendProfile.speedSprint;

            // Out-of-order speeds give 0; the negated form also returns 0 when any speed is NaN.
            if (!(speedWalk <= speedRun) || !(speedRun <= speedSprint))
                return 0f;

            if (playerSpeed <= speedWalk)
                return Mathf.Lerp(0f, _speedBlendProfile.blendToWalk, Mathf.InverseLerp(0f, speedWalk, playerSpeed));

            // Equal walk and run speeds would make InverseLerp divide a zero range, so up to run
            // speed the run blend is returned directly; faster speeds go on to the sprint segment.
            if (Mathf.Approximately(speedWalk, speedRun) && playerSpeed <= speedRun)
                return _speedBlendProfile.blendToRun;

            if (playerSpeed <= speedRun)
                return Mathf.Lerp(_speedBlendProfile.blendToWalk, _speedBlendProfile.blendToRun, Mathf.InverseLerp(speedWalk, speedRun, playerSpeed));

            // Equal run and sprint speeds, or speeds at or above sprint, return the top blend.
            if (Mathf.Approximately(speedRun, speedSprint) || playerSpeed >= speedSprint)
                return _speedBlendProfile.blendToSprint;

            var t = Mathf.InverseLerp(speedRun, speedSprint, playerSpeed);
            return Mathf.Lerp(_speedBlendProfile.blendToRun, _speedBlendProfile.blendToSprint, Mathf.Clamp01(t));
        }

        /// <summary>
        /// Scales the local horizontal direction so its larger component equals the speed blend.
        /// With defaults, local velocity (0,0,-2.8) gives (0,-1.5). A diagonal at the same speed
        /// gives (1.5,1.5). Pure sideways (2.8,0,0) is multiplied by 3, giving (4.5,0).
        /// </summary>
        private Vector2 CalculateBlend2dFreeDirection(in Vector3 localVelocity)
        {
            var blend1D = CalculateBlend1d(localVelocity.magnitude);
            var direction = new Vector2(localVelocity.x, localVelocity.z);
            
            if (direction.sqrMagnitude <= Mathf.Epsilon)
                return Vector2.zero;

            direction.Normalize();

            if (_speedBlendProfile.blendHorizontalMultiplier > 0f && Mathf.Abs(direction.y) <= 0.001f)
                blend1D *= _speedBlendProfile.blendHorizontalMultiplier;

            var length = Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y));
            if (length <= Mathf.Epsilon)
                return Vector2.zero;

            direction /= length;
            return direction * blend1D;
        }
    }
}
