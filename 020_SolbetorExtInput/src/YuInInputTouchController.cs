/*
 * Bridges on-screen touch widgets to a player input by installing delegates. Each time the player
 * input queries them, they read the joystick direction, the scaled look delta and one-shot button
 * presses. The canvas starts hidden and is shown and registered in Awake only when the register
 * flag is set.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public class YuInInputTouchController : TaltaLorMonoBehaviour
    {
        [SerializeField] private Canvas _canvas;
        [SerializeField] private YuInBaseJoystick _joystick;
        [SerializeField] private YuInTouchArea _touchArea;
        [SerializeField] private YuInTouchHoldButton _interactButton;
        [SerializeField] private YuInTouchHoldButton _jumpButton;
        [SerializeField] private bool _registerOnAwake;
        [SerializeField] private float _lookSensitive = 0.2f;

        private void Awake()
        {
            _canvas.gameObject.SetActive(false);
            if (_registerOnAwake)
            {
                _canvas.gameObject.SetActive(true);
                RegisterPlayerInput(YuInInput.PlayerDefault);
            }
        }

        public bool Visible
        {
            get => _canvas.gameObject.activeSelf;
            set => _canvas.gameObject.SetActive(value);
        }

        public void RegisterPlayerInput(YuInPlayerInput playerInput)
        {
            playerInput.ExternalMoveFunc = () => _joystick.Direction;
            // Look and button reads consume their state, so each drag delta or press reaches only
            // one query; e.g. a (10, 0) drag with sensitivity 0.2 yields (2, 0) once, then zero.
            playerInput.ExternalLookFunc = () => _touchArea.ConsumeDelta() * _lookSensitive;
            playerInput.ExternalInteractDownFunc = () => _interactButton.ConsumeDown();
            playerInput.ExternalJumpDownFunc = () => _jumpButton.ConsumeDown();
        }

        public void UnRegisterPlayerInput(YuInPlayerInput playerInput)
        {
            playerInput.ExternalMoveFunc = null;
            playerInput.ExternalLookFunc = null;
            playerInput.ExternalInteractDownFunc = null;
            playerInput.ExternalJumpDownFunc = null;
        }
    }
}
