/*
 * Reads named actions from a PlayerInput and turns them into the values the character asks for.
 * Movement is snapped to eight directions. Look and zoom are scaled by sensitivity values read on
 * every call. The other methods report press and release edges or the held state for the current
 * frame. Every action name used here must exist in the PlayerInput's actions, since they are
 * looked up by string on each call.
 */
using Atomic.Elements;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Solbetor.Kinematic.Character
{
    public sealed class YuKiNewInputBehaviour : IYuKiInputBehaviour
    {
        private readonly PlayerInput _playerInput;
        private readonly IValue<float> _mouseLookSensitivity;
        private readonly IValue<float> _mouseScrollSensitivity;

        public YuKiNewInputBehaviour(PlayerInput playerInput, IValue<float> mouseLookSensitivity, IValue<float> mouseScrollSensitivity)
        {
            _playerInput = playerInput;
            _mouseLookSensitivity = mouseLookSensitivity;
            _mouseScrollSensitivity = mouseScrollSensitivity;
        }

        public Vector2 GetMove()
        {
            var moveValue = _playerInput.actions["Move"].ReadValue<Vector2>();

            if (moveValue == Vector2.zero)
            {
                return Vector2.zero;
            }

            // Each axis becomes -1, 0 or 1 with a 0.5 dead zone: (0.7, 0.3) snaps to (1, 0), (0.6,
            // -0.8) to (1, -1) then normalizes to about (0.707, -0.707), and (0.3, 0.2) ends as
            // zero.
            moveValue.x = Mathf.Abs(moveValue.x) > 0.5f ? Mathf.Sign(moveValue.x) : 0;
            moveValue.y = Mathf.Abs(moveValue.y) > 0.5f ? Mathf.Sign(moveValue.y) : 0;

            return moveValue.normalized;
        }

        public Vector2 GetLook()
        {
            // The sensitivity is read through IValue on every call, so a change applies from the
            // next read.
            return _playerInput.actions["Look"].ReadValue<Vector2>() * _mouseLookSensitivity.Value;
        }

        public float GetZoom()
        {
            return _playerInput.actions["Zoom"].ReadValue<float>() * _mouseScrollSensitivity.Value;
        }

        public bool IsJumpDown()
        {
            // WasPressedThisFrame is true only in the frame of the press, unlike IsPressed used
            // for sprint and walk, which stays true while held.
            return _playerInput.actions["Jump"].WasPressedThisFrame();
        }

        public bool IsCrouchDown()
        {
            return _playerInput.actions["Crouch"].WasPressedThisFrame();
        }

        public bool IsCrouchUp()
        {
            // Separate press and release edges let callers start crouching on press and stop on
            // release.
            return _playerInput.actions["Crouch"].WasReleasedThisFrame();
        }

        public bool IsSprintPressed()
        {
            return _playerInput.actions["Sprint"].IsPressed();
        }

        public bool IsWalkPressed()
        {
            return _playerInput.actions["Walk"].IsPressed();
        }

        public bool IsAttackPrimaryDown()
        {
            return _playerInput.actions["AttackPrimary"].WasPressedThisFrame();
        }

        public bool IsAttackPrimaryPressed()
        {
            return _playerInput.actions["AttackPrimary"].IsPressed();
        }

        public bool IsAttackSecondaryDown()
        {
            return _playerInput.actions["AttackSecondary"].WasPressedThisFrame();
        }

        public bool IsAttackMiddleDown()
        {
            return _playerInput.actions["AttackMiddle"].WasPressedThisFrame();
        }
    }
}
