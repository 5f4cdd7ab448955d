/*
 * Maps two pause input actions onto YuGfPauseMenu.IsPaused: PauseInPlayer only pauses and
 * PauseInUi only resumes. YuGfMenuController switches between the UI and player maps as a menu
 * shows and hides. Handlers are attached in OnEnable and removed in OnDisable so they are never
 * registered twice.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.GameFlow
{
    public sealed class YuGfPauseInput : TaltaLorMonoBehaviour
    {
        [SerializeField] private YuGfPauseMenu _pauseMenu;

        private YuInPlayerInput _playerInput;

        private void Awake() => _playerInput = YuInInput.PlayerDefault;

        private void OnEnable()
        {
            _playerInput.PauseInPlayer.performed += PausePlayerOnPerformed;
            _playerInput.PauseInUi.performed += PauseUiOnPerformed;
        }

        private void OnDisable()
        {
            _playerInput.PauseInPlayer.performed -= PausePlayerOnPerformed;
            _playerInput.PauseInUi.performed -= PauseUiOnPerformed;
        }

        private void PausePlayerOnPerformed(InputAction.CallbackContext obj)
        {
            if (!_pauseMenu.IsPaused) _pauseMenu.IsPaused = true;
        }

        private void PauseUiOnPerformed(InputAction.CallbackContext obj)
        {
            if (_pauseMenu.IsPaused) _pauseMenu.IsPaused = false;
        }
    }
}
