/*
 * Keeps a desired facing direction and applies it in the motor's rotation callback: the character
 * turns smoothly toward it, then its up axis is tilted according to the bonus orientation method.
 * SetRotateDirection is gated by Condition, which gains the movement module's condition at
 * condition setup. Facing changes are therefore blocked whenever movement is.
 */
using Atomic.Elements;
using UnityEngine;

namespace Solbetor.Kinematic.Character
{
    [System.Serializable]
    public class YuKiRotationModule : YuKiCharacterModule
    {
        public IExpression<bool> Condition = new AndExpression();

        private Vector3 _rotateDirection;
        public Vector3 RotateDirection => _rotateDirection;

        public override void OnCharacterCycleConditionSetup(YuKiCharacter character)
        {
            Condition.Add(new InlineFunction<bool>(() => Owner.MovementModule.Condition.Invoke()));
        }

        /// <summary>
        /// Camera mode returns the camera direction as given; otherwise the move input is
        /// normalized, and zero input yields a zero vector, which UpdateRotation treats as no turn.
        /// </summary>
        public Vector3 GetLookInput(Vector3 cameraPlanarDirection, Vector3 moveInputVector)
        {
            if (Owner.Config.orientationMethod == YuKiOrientationMethod.TowardsCamera)
            {
                return cameraPlanarDirection;
            }

            return moveInputVector.normalized;
        }

        /// <summary>
        /// The condition is checked when the direction is set, not when it is applied; a failed
        /// check stores zero, and the stored value keeps driving UpdateRotation on every step until
        /// the next call.
        /// </summary>
        public void SetRotateDirection(Vector3 rotateDirection)
        {
            _rotateDirection = rotateDirection;

            if (!Condition.Invoke())
            {
                _rotateDirection = Vector3.zero;
            }
        }

        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            // 1 - exp(-k·dt) makes the smoothing independent of frame rate: k = 20 with dt = 0.02
            // gives about 0.33 per step. The slerp starts from the motor's forward, not from the
            // incoming rotation.
            if (_rotateDirection.sqrMagnitude > 0.0f && Owner.Config.orientationSharpness > 0.0f)
            {
                // Smoothly interpolate from current to target look direction
                Vector3 smoothedLookInputDirection = Vector3.Slerp(Owner.Motor.CharacterForward, _rotateDirection, 1 - Mathf.Exp(-Owner.Config.orientationSharpness * deltaTime)).normalized;

                // Set the current rotation (which will be used by the KinematicCharacterMotor)
                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, Owner.Motor.CharacterUp);
            }

            // Taken after the facing step, so the tilt below builds on the new heading.
            Vector3 currentUp = currentRotation * Vector3.up;
            switch (Owner.Config.bonusOrientationMethod)
            {
                case YuKiBonusOrientationMethod.TowardsGravity:
                    // Rotate from current up to invert gravity
                    var gravityDirection = Owner.GravityModule.GetGravityDirection();
                    Vector3 smoothedGravityDir = Vector3.Slerp(currentUp, -gravityDirection, 1 - Mathf.Exp(-Owner.Config.bonusOrientationSharpness * deltaTime));
                    currentRotation = Quaternion.FromToRotation(currentUp, smoothedGravityDir) * currentRotation;
                    break;
                case YuKiBonusOrientationMethod.TowardsGroundSlopeAndGravity:
                    if (Owner.Motor.GroundingStatus.IsStableOnGround)
                    {
                        // Saved before the tilt: the center of the capsule's lower hemisphere, one
                        // radius along the old up from the pivot. With radius 0.5, the pivot is
                        // later set 0.5 along the new down from this point, so the capsule turns
                        // about it.
                        Vector3 initialCharacterBottomHemiCenter = Owner.Motor.TransientPosition + (currentUp * Owner.Motor.Capsule.radius);

                        // The blend starts from the motor's up vector, while the rotation applied
                        // is measured from currentUp onto that blend.
                        Vector3 smoothedGroundNormal = Vector3.Slerp(Owner.Motor.CharacterUp, Owner.Motor.GroundingStatus.GroundNormal, 1 - Mathf.Exp(-Owner.Config.bonusOrientationSharpness * deltaTime));
                        currentRotation = Quaternion.FromToRotation(currentUp, smoothedGroundNormal) * currentRotation;

                        // Move the position to create a rotation around the bottom hemi center instead of around the pivot

                        Owner.Motor.SetDirtyTransientPosition(initialCharacterBottomHemiCenter + (currentRotation * Vector3.down * Owner.Motor.Capsule.radius));
                    }
                    else
                    {
                        // Off stable ground this branch behaves exactly like TowardsGravity.
                        var c_gravityDirection = Owner.GravityModule.GetGravityDirection();
                        Vector3 c_smoothedGravityDir = Vector3.Slerp(currentUp, -c_gravityDirection, 1 - Mathf.Exp(-Owner.Config.bonusOrientationSharpness * deltaTime));
                        currentRotation = Quaternion.FromToRotation(currentUp, c_smoothedGravityDir) * currentRotation;
                    }

                    break;
                default:
                    {
                        // Any other method levels the up axis toward world up, at the same rate.
                        Vector3 smoothedOrbitDirection = Vector3.Slerp(currentUp, Vector3.up, 1 - Mathf.Exp(-Owner.Config.bonusOrientationSharpness * deltaTime));
                        currentRotation = Quaternion.FromToRotation(currentUp, smoothedOrbitDirection) * currentRotation;
                        break;
                    }
            }
        }
    }
}
