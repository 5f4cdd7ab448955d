/*
 * Connects per-frame player input to the controlled game entity and the camera. Init takes the
 * input, game entity and camera manager from the player context and points the camera tracking at
 * the entity. Tick reads one input snapshot, builds a camera intent and a movement intent, and
 * passes the movement intent to the optional game entity behaviour. LateTick hands the cached
 * camera intent to the camera manager. Tick must run before LateTick each frame so the camera
 * works from that frame's input.
 */
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using AtomicEntities.PlayerContext.Core;
using Atomic.Entities;
using Solbetor.Core;
using Solbetor.ExtCamera;
using Solbetor.ExtInput;
using UnityEngine;

namespace AtomicEntities.PlayerContext.Elements
{
    public sealed class InputBehaviour : IPlayerContextInit, IPlayerContextTick, IPlayerContextLateTick
    {
        private YuInPlayerInput _playerInput;
        private readonly InputGameEntityBehaviour _gameEntityBehaviour;
        private IGameEntity _gameEntity;

        private YuCaCameraManager _cameraManager;
        /// <summary>
        /// Written in Tick and read by CanAim and LateTick, so it carries one frame's camera input
        /// across the two update phases.
        /// </summary>
        private YuCaCameraIntent _cacheCameraIntent;
        private Camera _cameraMain;

        public InputBehaviour(InputGameEntityBehaviour gameEntityBehaviour)
        {
            _gameEntityBehaviour = gameEntityBehaviour;
        }

        public void Init(IPlayerContext entity)
        {
            _cameraMain = Camera.main;
            _playerInput = entity.GetPlayerInput();
            _gameEntity = entity.GetGameEntity();
            _cameraManager = entity.GetCameraManager();
            _cameraManager.SetTrackingTargetParent(_gameEntity.GetTransform());
            _gameEntityBehaviour?.Init(_gameEntity);
        }

        public void Tick(IPlayerContext entity, float deltaTime)
        {
            PlayerIntent intent = new PlayerIntent
            {
                Input = _playerInput.GetInputSnapshot()
            };

            // Built before the view switch because CanAim reads IsAimHold from this field.
            _cacheCameraIntent = new YuCaCameraIntent
            {
                LookVector = intent.Input.LookVector,
                ZoomAxis = intent.Input.ZoomAxis,
                IsAimHold = intent.Input.IsAimCameraHold
            };

            _cameraManager.CameraSwitchViewAimDefault(CanAim());

            var up = _gameEntity.GetTransform().up;
            // Reads the view after the switch above, so this frame's aim decision already picks
            // the rotation mode.
            var rotationMode = _cameraManager.CameraView == YuCaCameraView.PlayerAim
                ? TaltaLorRotationMode.PlayerOrientationToLookingDirection
                : TaltaLorRotationMode.LookingDirection;
            intent.MoveDirection = _cameraMain.ExtCameraRelativeDirection3(intent.Input.MoveVector, up);
            intent.RotateDirection = _cameraMain.ExtCameraForwardAsRotateDirection(up);
            intent.RotationMode = rotationMode;

            _gameEntityBehaviour?.Tick(deltaTime, _gameEntity, intent);
        }

        public void LateTick(IPlayerContext entity, float deltaTime)
        {
            _cameraManager.LateTick(_cacheCameraIntent, deltaTime);
        }

        private bool CanAim()
        {
            // With no game entity behaviour assigned, aiming is never allowed, whatever the aim
            // button does.
            if (!_gameEntityBehaviour)
                return false;
            return _gameEntityBehaviour.CanAim() && _cacheCameraIntent.IsAimHold;
        }
    }
}
