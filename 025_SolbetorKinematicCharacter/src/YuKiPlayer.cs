/*
 * Feeds one character and its camera from a PlayerInput. Start wraps the PlayerInput in an input
 * behaviour and builds a player behaviour tied to this transform, the camera and the character.
 * Update turns raw move and look into world vectors and sends them, with the button states, as one
 * YuKiCharacterInputs. LateUpdate then hands look, zoom and frame time to the camera, after this
 * frame's character input. OnDestroy disposes the player behaviour.
 */
using Atomic.Elements;
using Solbetor.Core;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Solbetor.Kinematic.Character
{
    /// <summary>
    /// Drives a character and its camera from a PlayerInput: character input each frame, the
    /// camera in LateUpdate.
    /// </summary>
    public sealed class YuKiPlayer : TaltaLorMonoBehaviour
    {
        [SerializeField] private PlayerInput _playerInput;
        [SerializeField] private YuKiCamera _camera;
        [SerializeField] private YuKiCharacter _character;
        [SerializeField] private Const<float> _mouseLookSensitivity = new(1f);
        [SerializeField] private Const<float> _mouseScrollSensitivity = new(1f);

        private IYuKiInputBehaviour _input;
        private YuKiPlayerBehaviour _player;

        private void Start()
        {
            _input = new YuKiNewInputBehaviour(_playerInput, _mouseLookSensitivity, _mouseScrollSensitivity);
            _player = new YuKiPlayerBehaviour();
            _player.Init(transform, _camera, _character);
        }

        private void Update()
        {
            // Both vectors start at zero each frame and are filled by reference from the raw move
            // and look.
            var moveVector = Vector3.zero;
            var lookVector = Vector3.zero;
            _player.CalculateMovementAndLookVectors(_input.GetMove(), _input.GetLook(), ref moveVector, ref lookVector);
            _player.HandleCharacterInput(new YuKiCharacterInputs
            {
                MoveVector = moveVector,
                LookVector = lookVector,
                IsJumpDown = _input.IsJumpDown(),
                IsCrouchDown = _input.IsCrouchDown(),
                IsCrouchUp = _input.IsCrouchUp(),
                IsSprintDown = _input.IsSprintPressed(),
                IsWalkDown = _input.IsWalkPressed(),
                IsAttackPrimaryPressed = _input.IsAttackPrimaryPressed(),
                IsAttackSecondaryDown = _input.IsAttackSecondaryDown()
            });
        }

        private void LateUpdate()
        {
            _player.HandleCameraLateUpdateInput(_input.GetLook(), _input.GetZoom(), Time.deltaTime);
        }

        private void OnDestroy()
        {
            // The null check covers an object destroyed before Start ran, when no player behaviour
            // exists yet.
            _player?.Dispose();
        }
    }
}
