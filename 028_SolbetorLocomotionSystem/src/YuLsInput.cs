/*
 * Reads keyboard and mouse through Unity's legacy Input class and answers the movement, look and
 * action queries of IYuLsInput. Crouch, walk, sprint and no-clip can run in toggle mode, and slow
 * motion and pause always toggle, keeping their state in private fields that change only when the
 * query is called. Each stateful query should be called once per frame: a toggle read twice in a
 * key's press frame flips twice and ends unchanged, and IsInteract advances its hold timer on
 * every call.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Locomotion.System
{
    public sealed class YuLsInput : TaltaLorMonoBehaviour, IYuLsInput
    {
        /// <summary>
        /// No-clip defaults to toggle mode, while the crouch, walk and sprint toggles default to
        /// off.
        /// </summary>
        [SerializeField] private bool _noClipToggle = true;
        [SerializeField] private KeyCode _moveForwardKey = KeyCode.W;
        [SerializeField] private KeyCode _moveLeftKey = KeyCode.A;
        [SerializeField] private KeyCode _moveBackKey = KeyCode.S;
        [SerializeField] private KeyCode _moveRightKey = KeyCode.D;
        [SerializeField] private KeyCode _jumpKey = KeyCode.Space;
        [SerializeField] private KeyCode _crouchKey = KeyCode.C;
        [SerializeField] private KeyCode _interactKey = KeyCode.E;
        [SerializeField] private float _interactHoldTime = 0.5f;
        [SerializeField] private KeyCode _verticalUpKey = KeyCode.Q;
        [SerializeField] private KeyCode _verticalDownKey = KeyCode.Z;
        [SerializeField] private KeyCode _walkKey = KeyCode.LeftControl;
        [SerializeField] private KeyCode _sprintKey = KeyCode.LeftShift;
        [SerializeField] private KeyCode _slowMotionKey = KeyCode.M;
        [SerializeField] private KeyCode _pauseKey = KeyCode.P;
        [SerializeField] private KeyCode _noClipKey = KeyCode.N;
        [SerializeField] private KeyCode _changeRotationModeKey = KeyCode.Tab;
        [SerializeField] private bool _crouchToggle;
        [SerializeField] private bool _walkToggle;
        [SerializeField] private bool _sprintToggle;
        /// <summary>
        /// When set, slow motion starts switched on, because Awake seeds the toggle state.
        /// </summary>
        [SerializeField] private bool _slowMotionOnAwake;
        [SerializeField] private bool _lookBlocked;

        private bool _crouchDown;
        private bool _noClipDown;
        private bool _walkDown;
        private bool _sprintDown;
        private bool _slowMotionDown;
        private bool _pauseDown;
        private float _interactHoldTimer;
        private bool _isHolding;

        private void Awake()
        {
            if (_slowMotionOnAwake) _slowMotionDown = true;
        }

        public Vector2 GetMove()
        {
            var horizontal = 0f;
            var vertical = 0f;
            if (Input.GetKey(_moveLeftKey)) horizontal--;
            if (Input.GetKey(_moveRightKey)) horizontal++;
            if (Input.GetKey(_moveBackKey)) vertical--;
            if (Input.GetKey(_moveForwardKey)) vertical++;
            var result = new Vector2(horizontal, vertical);
            // Opposite keys cancel out, and a diagonal is normalized so it is no faster than a
            // straight move: W and D give (1, 1), whose squared length 2 exceeds 1, so the result
            // becomes about (0.707, 0.707).
            if (result.sqrMagnitude > 1f) result.Normalize();
            return result;
        }

        public Vector2 GetLook(bool isRaw = false)
        {
            // A blocked look returns zero; otherwise isRaw picks GetAxisRaw, which skips the input
            // manager's smoothing, over GetAxis.
            return _lookBlocked
                ? Vector2.zero
                : new Vector2(isRaw ? Input.GetAxisRaw("Mouse X") : Input.GetAxis("Mouse X"), isRaw ? Input.GetAxisRaw("Mouse Y") : Input.GetAxis("Mouse Y"));
        }

        public float GetZoom()
        {
            return Input.GetAxis("Mouse ScrollWheel");
        }

        public bool IsJumpDown()
        {
            return Input.GetKeyDown(_jumpKey);
        }

        public bool IsJumpDownHold()
        {
            return Input.GetKey(_jumpKey);
        }

        public bool IsJumpHold()
        {
            return Input.GetKey(_jumpKey);
        }

        public bool IsVerticalUpHold()
        {
            return Input.GetKey(_verticalUpKey);
        }

        public bool IsVerticalDownHold()
        {
            return Input.GetKey(_verticalDownKey);
        }

        public bool IsAiming()
        {
            return Input.GetMouseButton(1);
        }

        public bool IsCrouchDown()
        {
            // In toggle mode this returns the held state rather than the press frame, so it stays
            // true until the crouch key is pressed again.
            if (_crouchToggle)
            {
                if (Input.GetKeyDown(_crouchKey)) _crouchDown = !_crouchDown;
                return _crouchDown;
            }

            return Input.GetKeyDown(_crouchKey);
        }

        public bool IsCrouchHold()
        {
            return Input.GetKey(_crouchKey);
        }

        public bool IsCrouchUp()
        {
            // In toggle mode this is only the inverse of the stored state, which IsCrouchDown
            // alone updates, so it reflects this frame's press only when read after IsCrouchDown.
            if (_crouchToggle) return !_crouchDown;
            return Input.GetKeyUp(_crouchKey);
        }

        public bool IsSprintDown()
        {
            if (_sprintToggle)
            {
                // A sprint toggle press also clears the stored walk state, so a toggled walk ends
                // when sprint is toggled; IsWalkDown does the reverse.
                if (Input.GetKeyDown(_sprintKey))
                {
                    _sprintDown = !_sprintDown;
                    _walkDown = false;
                }

                return _sprintDown;
            }

            return Input.GetKey(_sprintKey);
        }

        public bool IsWalkDown()
        {
            if (_walkToggle)
            {
                if (Input.GetKeyDown(_walkKey))
                {
                    _walkDown = !_walkDown;
                    _sprintDown = false;
                }

                return _walkDown;
            }

            return Input.GetKey(_walkKey);
        }

        public bool IsSlowMotionDown()
        {
            if (Input.GetKeyDown(_slowMotionKey)) _slowMotionDown = !_slowMotionDown;
            return _slowMotionDown;
        }

        public bool IsPauseDown()
        {
            if (Input.GetKeyDown(_pauseKey)) _pauseDown = !_pauseDown;
            return _pauseDown;
        }

        public bool IsInteract(float deltaTime)
        {
            // The timer restarts on each new press, and because holding is set before the held
            // check, the press frame already counts toward the hold time.
            if (Input.GetKeyDown(_interactKey))
            {
                _isHolding = true;
                _interactHoldTimer = 0f;
            }

            // Fires repeatedly while held: with a hold time of 0.5 and frames of 0.2 s the timer
            // reaches 0.2, 0.4, 0.6, returns true on the third frame and keeps the 0.1 overshoot,
            // so the next true comes 0.5 s later.
            if (_isHolding && Input.GetKey(_interactKey))
            {
                _interactHoldTimer += deltaTime;
                if (_interactHoldTimer >= _interactHoldTime)
                {
                    _interactHoldTimer -= _interactHoldTime;
                    return true;
                }
            }

            if (Input.GetKeyUp(_interactKey))
            {
                _isHolding = false;
                _interactHoldTimer = 0f;
            }

            return false;
        }

        public bool IsNoClipDown()
        {
            if (_noClipToggle)
            {
                if (Input.GetKeyDown(_noClipKey)) _noClipDown = !_noClipDown;
                return _noClipDown;
            }

            return Input.GetKey(_noClipKey);
        }

        public bool IsChangeRotationModeDown()
        {
            return Input.GetKeyDown(_changeRotationModeKey);
        }
    }
}
