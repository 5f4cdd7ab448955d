/*
 * Controls the character's facing and up alignment. It keeps a current rotation mode, which is
 * either Aiming or the configured base mode, and lets input toggle aiming or cycle the base mode.
 * UpdateRotation is gated by a shared condition. It turns the forward toward the consumed rotate
 * input, then tilts the up axis toward world up, anti-gravity or the ground normal, depending on
 * the align method.
 */
using Atomic.Elements;
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    [Serializable]
    public sealed class YuKimRotationComponent : YuKimBaseComponent
    {
        public readonly IExpression<bool> IsRotationAllowed = new AndExpression(4);

        [SerializeField]
        YuKimBaseRotationMode _baseRotationMode;
        [SerializeField]
        float _rotationSmoothness = 20;
        [SerializeField]
        YuKimAlignMethod _alignMethod = YuKimAlignMethod.GravityAligned;
        [SerializeField]
        float _alignSmoothness = 20;

        public bool IsRotationAllowedAsValue => IsRotationAllowed.Invoke();
        public YuKimRotationMode RotationMode { get; private set; }
        public YuKimBaseRotationMode BaseRotationMode { get { return _baseRotationMode; } set { _baseRotationMode = value; } }
        public YuKimRotationMode BasedRotationMode => CalcRotationMode();

        /// <summary>
        /// Never returns Aiming: aiming maps to LookingDirection, and while swimming underwater the
        /// result is forced to LookingDirection.
        /// </summary>
        private YuKimRotationMode CalcRotationMode()
        {
            var res = RotationMode == YuKimRotationMode.Aiming ? YuKimRotationMode.LookingDirection : RotationMode;
            if (Owner.locomotion.StanceMode == YuKimStanceMode.Swimming && res != YuKimRotationMode.Aiming)
            {
                return Owner.swim.IsUnderWater ? YuKimRotationMode.LookingDirection : res;
            }
            return res;
        }
        public override IYuKiMotorCharacter Constructor(YuKimModule owner)
        {
            var res = base.Constructor(owner);
            // The cast goes by numeric value, so each YuKimBaseRotationMode value must equal the
            // YuKimRotationMode value with the same meaning.
            RotationMode = (YuKimRotationMode)_baseRotationMode;
            return res;
        }
        public void SetAim(bool isAiming)
        {
            if (!IsRotationAllowed.Invoke()) return;
            // Releasing aim restores the base mode, not whatever mode was active before aiming.
            if (isAiming) RotationMode = YuKimRotationMode.Aiming;
            else RotationMode = (YuKimRotationMode)_baseRotationMode;
        }
        public void SetChangeRotationMode(bool inputIsChangeRotationMode)
        {
            if (!IsRotationAllowed.Invoke()) return;
            if (inputIsChangeRotationMode)
            {
                _baseRotationMode = TaltaLorEnumCycle<YuKimBaseRotationMode>.Next(_baseRotationMode);
                // Cycling also cancels an active aim, because the mode is reset to the new base
                // mode.
                RotationMode = (YuKimRotationMode)_baseRotationMode;
            }
        }

        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            if (!IsRotationAllowed.Invoke()) return;
            if (!Owner.input.InputRotateRequest.Consume(out var rotateDir)) rotateDir = Vector3.zero;
            // With no input or zero smoothness the facing is left as is; otherwise forward slerps
            // toward the input by 1 - exp(-k·dt), about 33% per update for k 20 and dt 0.02.
            if ((rotateDir.sqrMagnitude > 0) && (_rotationSmoothness > 0))
            {

                var smoothedLookInputDirection = Vector3
                    .Slerp(Owner.Motor.CharacterForward, rotateDir,
                        1 - Mathf.Exp(-_rotationSmoothness * deltaTime)).normalized;

                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, Owner.Motor.CharacterUp);
            }

            var currentUp = (currentRotation * Vector3.up);
            Vector3 targetUp;
            switch (_alignMethod)
            {
                // Unknown align values fall through to world up.
                default:
                case YuKimAlignMethod.None:
                    targetUp = Vector3.up;
                    break;
                case YuKimAlignMethod.GravityAligned:
                    targetUp = -Owner.locomotion.GravityNormalizedCached();
                    break;
                case YuKimAlignMethod.GroundGravityAligned:
                    targetUp = Owner.Motor.GroundingStatus.IsStableOnGround
                        ? Owner.Motor.GroundingStatus.GroundNormal
                        : -Owner.locomotion.GravityNormalizedCached();
                    break;
            }
            // Only the up direction is smoothed; FromToRotation then tilts the rotation by the
            // smallest angle between old and new up.
            targetUp = Vector3.Slerp(currentUp, targetUp, 1 - Mathf.Exp(-_alignSmoothness * deltaTime));
            currentRotation = Quaternion.FromToRotation(currentUp, targetUp) * currentRotation;
            // Uses the up from before this update's tilt: the point one capsule radius along the
            // old up stays fixed, and the position is moved so the rotation turns around that
            // point rather than around the pivot.
            if (_alignMethod == YuKimAlignMethod.GroundGravityAligned && Owner.Motor.GroundingStatus.IsStableOnGround)
            {
                var pos = Owner.Motor.TransientPosition + currentUp * Owner.Motor.Capsule.radius;
                Owner.Motor.SetDirtyTransientPosition(pos + currentRotation * Vector3.down * Owner.Motor.Capsule.radius);
            }
        }
    }
}
