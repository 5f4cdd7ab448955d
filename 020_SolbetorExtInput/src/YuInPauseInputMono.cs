/*
 * Toggles pause on presses of the default player's KeyP action: each performed callback flips a
 * flag and sets Time.timeScale to 0 or 1. The handler is attached and KeyP enabled on enable; on
 * disable the handler is detached and, if paused, time is resumed.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public sealed class YuInPauseInputMono : TaltaLorMonoBehaviour
    {
        private YuInPlayerInput _playerInput;
        private bool _isPaused;

        public YuInPlayerInput PlayerInput
        {
            get
            {
                // Resolved on first use and cached, so the default player is created at that point
                // if it did not exist.
                if (_playerInput == null)
                    _playerInput = YuInInput.PlayerDefault;
                return _playerInput;
            }
        }

        private void OnEnable()
        {
            PlayerInput.KeyP.performed += OnPressed;
            PlayerInput.KeyP.Enable();
        }

        private void OnDisable()
        {
            PlayerInput.KeyP.performed -= OnPressed;
            if (_isPaused)
                SetPaused(false);
        }

        private void OnPressed(InputAction.CallbackContext context)
        {
            SetPaused(!_isPaused);
        }

        private void SetPaused(bool paused)
        {
            _isPaused = paused;
            // Resuming writes 1, not any scale that was in effect before pausing.
            Time.timeScale = paused ? 0f : 1f;
        }
    }
}
