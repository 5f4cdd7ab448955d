/*
 * Turns player input into per-frame commands for a human motor and a camera manager. Awake caches
 * the main camera and hides the cursor, and Start points the camera's tracking target at the
 * motor's transform. Each Update switches the camera view from the aim-hold input, then builds a
 * movement intent relative to the camera and hands it to the motor. LateUpdate then feeds look,
 * zoom and aim input to the camera.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.ExtCamera;
using Solbetor.ExtInput;

namespace Solbetor.Kinematic.Engine.Integrations
{
    public sealed class YuKiMotorBehaviourDefaultPlayerContext : TaltaLorMonoBehaviour
    {
        public YuInPlayerInputMono PlayerInputMono => _playerInputMono;
        public YuKiHumanMotorBehaviour HumanMotorBehaviour => _humanMotorBehaviour;
        public YuInPlayerInput PlayerInput => PlayerInputMono.PlayerInput;

        [SerializeField] private YuCaCameraManager _cameraManager;
        [SerializeField] private YuInPlayerInputMono _playerInputMono;
        [SerializeField] private YuKiHumanMotorBehaviour _humanMotorBehaviour;

        // Cache.
        private Camera _cameraMain;

        // -- Update --

        private void Awake()
        {
            // Cached once here; Update then reads it every frame, so a main camera must exist when
            // Awake runs.
            _cameraMain = Camera.main;
            
            TaltaLorCursor.Instance.Visible = false;
        }

        private void Start()
        {
            _cameraManager.SetTrackingTargetParent(_humanMotorBehaviour.transform);
        }

        private void Update()
        {
            _cameraManager.CameraSwitchViewAimDefault(PlayerInput.IsAimCameraHold);

            // The view was just switched from IsAimCameraHold, so holding aim picks Alignment in
            // that same frame.
            var rotationMode = _cameraManager.CameraView == YuCaCameraView.AimCameraView
                ? TaltaLorRotationMode.Alignment
                : TaltaLorRotationMode.Normal;

            // Maps the 2D move input into a world direction relative to the camera, using the
            // motor's up axis.
            var moveDirection = _cameraMain.ExtCameraRelativeDirection3
            (
                PlayerInput.MoveVector,
                _humanMotorBehaviour.Motor.CharacterUp
            );
            
            var intent = new YuKiHumanMotorBehaviourIntent
            {
                RotationMode = rotationMode,
                MoveDirection = moveDirection,
                RotateDirection = _cameraMain.ExtCameraForwardAsRotateDirection(_humanMotorBehaviour.Motor.CharacterUp),
                IsMoveSprint = PlayerInput.IsSprintHold,
                IsMoveWalk = PlayerInput.IsWalkHold,
                IsJumpDown = PlayerInput.IsJumpDown,
            };

            HumanMotorBehaviour.UpdateMovementIntent(intent);
        }

        private void LateUpdate()
        {
            // Runs after every Update in the frame, so the camera sees the intent already sent to
            // the motor.
            _cameraManager.LateTick(new YuCaCameraIntent
            {
                ZoomAxis = PlayerInput.ZoomAxis,
                IsAimHold = PlayerInput.IsAimCameraHold,
                LookVector = PlayerInput.LookVector,
            }, Time.deltaTime);
        }
    }
}
