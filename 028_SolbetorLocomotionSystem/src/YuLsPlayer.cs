/*
 * Turns the injected input source into per-frame motor and camera inputs for the player character,
 * with movement measured against the camera. The update overrides fill the input structures the
 * base player passes in, and UpdateCustomInput also drives Time.timeScale from the pause and
 * slow-motion toggles.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System
{
    public sealed class YuLsPlayer : YuKimBasePlayer
    {
        private IYuLsInput _input;
        [SerializeField] private float _slowMotionTimeScale = 0.1f;

        [TaltaLorInject]
        public void Constructor(IYuKimCamera cam, IYuLsInput input, IYuKimCharacter character)
        {
            _camera = cam;
            _input = input;
            _character = character;
            this.InitCameraMover();
        }

        protected override void OnEnable()
        {
            TaltaLorApplicationHelper.HideCursor();
            base.OnEnable();
        }

        protected override void UpdateCustomInput(float deltaTime)
        {
            // Pause wins over slow motion: paused gives 0, else slow motion gives
            // _slowMotionTimeScale (0.1 by default), else 1. While paused, IsSlowMotionDown is not
            // called, so slow-motion presses go unseen until pause is released.
            Time.timeScale = _input.IsPauseDown() ? 0f
                : _input.IsSlowMotionDown() ? _slowMotionTimeScale : 1f;
        }

        protected override void UpdateMotorInputs(ref YuKimMotorInputs motorInputs, float deltaTime)
        {
            var referenceForward = _camera.CameraTransform.forward;
            var referenceRight = _camera.CameraTransform.right;
            // Move input becomes a world direction against the camera's forward, and the rotation
            // target is then derived from that move direction, so both follow the camera.
            var moveDirection = _character.CalculateMoveDirection(referenceForward, _input.GetMove());
            var rotateDirection = _character.CalculateRotateDirection(referenceForward, moveDirection);
            motorInputs.ReferenceForward = referenceForward;
            motorInputs.ReferenceRight = referenceRight;
            motorInputs.MoveDirection = moveDirection;
            motorInputs.RotateDirection = rotateDirection;
            motorInputs.IsAiming = _input.IsAiming();
            motorInputs.IsSprinting = _input.IsSprintDown();
            motorInputs.IsWalking = _input.IsWalkDown();
            motorInputs.IsJump = _input.IsJumpDown();
            motorInputs.IsJumpHold = _input.IsJumpDownHold();
            // Roll reads the middle mouse button directly, not through the input interface.
            motorInputs.IsRoll = Input.GetMouseButtonDown(TaltaLorMouseButtonEnum.Middle.ExtAsInt());
            // Crouch down must be read before crouch up, since in toggle mode IsCrouchUp only
            // inverts the state IsCrouchDown has just updated.
            motorInputs.IsCrouchKeyDown = _input.IsCrouchDown();
            motorInputs.IsCrouchKeyUp = _input.IsCrouchUp();
            motorInputs.IsVerticalUpHold = _input.IsVerticalUpHold();
            motorInputs.IsVerticalDownHold = _input.IsVerticalDownHold();
            motorInputs.IsInteract = _input.IsInteract(deltaTime);
            motorInputs.IsNoClip = _input.IsNoClipDown();
            motorInputs.IsChangeRotationMode = _input.IsChangeRotationModeDown();
        }

        protected override void UpdateCameraInputs(ref YuKimCameraInputs cameraInputs, float deltaTime)
        {
            // Look uses the smoothed axes because isRaw is left false.
            cameraInputs.Look = _input.GetLook();
            cameraInputs.Zoom = _input.GetZoom();
            cameraInputs.IsAiming = _input.IsAiming();
        }
    }
}
