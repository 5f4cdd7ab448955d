/*
 * Moves the character freely while the stance is NoClip. SetInput stores a vertical input of -1, 0
 * or 1 and turns changes of its no-clip flag into stance changes. The stance enter and exit hooks
 * switch the motor's capsule collision, movement collision and grounding off and back on. The
 * rotation and velocity updates do nothing in other stances; in NoClip they smooth toward the
 * consumed input and keep the character's up opposite gravity.
 */
using Atomic.Elements;
using System;
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    [Serializable]
    public sealed class YuKimNoClipComponent : YuKimBaseComponent
    {
        public IExpression<bool> IsNoClipAllowed = new AndExpression(4);

        [SerializeField]
        float _movementSmoothness = 15;
        [SerializeField]
        float _rotationSmoothness = 10;

        int _verticalInput;
        bool _isNoClip;

        public bool IsNoClipAllowedAsValue => IsNoClipAllowed.Invoke();
        /// <summary>
        /// Re-enables all three motor features unconditionally, undoing OnStanceEnter.
        /// </summary>
        public void OnStanceExit()
        {
            Owner.Motor.SetMotorCapsuleCollisionEnabled(true);
            Owner.Motor.SetMotorMovementCollisionEnabled(true);
            Owner.Motor.SetMotorGroundingEnabled(true);
        }

        public void OnStanceEnter()
        {
            Owner.Motor.SetMotorCapsuleCollisionEnabled(false);
            Owner.Motor.SetMotorMovementCollisionEnabled(false);
            Owner.Motor.SetMotorGroundingEnabled(false);
        }

        public void SetInput(bool isNoClip, bool isUpHold, bool isDownHold)
        {
            // When not allowed, the stored vertical input and toggle state keep their previous
            // values.
            if (!IsNoClipAllowed.Invoke()) return;

            // Up wins over down when both are held.
            _verticalInput = 0;
            if (isUpHold)
            {
                _verticalInput = 1;
            }
            else if (isDownHold)
            {
                _verticalInput = -1;
            }

            // Only a change of the flag acts, so holding it true does not request the stance every
            // frame; the stance checks skip requesting the stance already active.
            if (!_isNoClip.Equals(isNoClip))
            {
                _isNoClip = isNoClip;
                if (isNoClip)
                {
                    if (Owner.locomotion.StanceMode != YuKimStanceMode.NoClip)
                        Owner.locomotion.NewStanceMode(YuKimStanceMode.NoClip);
                }
                else
                {
                    if (Owner.locomotion.StanceMode == YuKimStanceMode.NoClip)
                        Owner.locomotion.NewStanceMode(YuKimStanceMode.Standing);
                }
            }

        }

        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            if (!IsStanceCondition()) return;

            if (!Owner.input.InputRotateRequest.Consume(out var rotateDir)) rotateDir = Vector3.zero;
            // 1 - exp(-k·dt) keeps the smoothing independent of frame rate: with smoothness 10 and
            // dt 0.02, the forward moves about 18% of the way to the input each update.
            if (rotateDir != Vector3.zero && _rotationSmoothness > 0)
            {
                var smoothedLookInputDirection = Vector3
                    .Slerp(Owner.Motor.CharacterForward, rotateDir,
                        1 - Mathf.Exp(-1 * _rotationSmoothness * deltaTime)).normalized;

                currentRotation = Quaternion.LookRotation(smoothedLookInputDirection, Owner.Motor.CharacterUp);
            }

            // Applied every update without smoothing, so the up axis snaps to the direction
            // opposite gravity.
            var targetMatrix = Quaternion.FromToRotation(currentRotation * Vector3.up, Owner.locomotion.Gravity * -1);
            currentRotation = targetMatrix * currentRotation;
        }

        private float GetActualSpeedValue()
        {
            return Owner.locomotion.GetCurrentMaxSpeed;
        }

        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            if (!IsStanceCondition()) return;

            if (!Owner.input.InputMoveRequest.Consume(out var rotateDir)) rotateDir = Vector3.zero;
            // Move and vertical input are summed and normalized, so diagonal flight is no faster
            // than straight flight; with no input the target is zero and the velocity eases to a
            // stop.
            var selectMoveDir = (rotateDir + Owner.Motor.CharacterUp * _verticalInput)
                .normalized * GetActualSpeedValue();

            var smoothedSelectMoveDir = Vector3
                .Lerp(currentVelocity, selectMoveDir,
                    1 - Mathf.Exp(-1 * _movementSmoothness * deltaTime));
            currentVelocity = smoothedSelectMoveDir;
        }

        bool IsStanceCondition()
        {
            return Owner.locomotion.StanceMode == YuKimStanceMode.NoClip;
        }

    }
}
