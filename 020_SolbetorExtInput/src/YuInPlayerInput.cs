/*
 * Wraps one generated Input System actions object for a single player and exposes its Player and
 * UI maps as named actions, per-frame pressed flags and scaled axis values. Initialize ties the
 * actions to an InputUser, listens to global action changes and enables the Player map. From then
 * on, each performed action from this asset sets ActiveInputType to Gamepad or KeyboardMouse and
 * raises OnActiveInputTypeChanged when the type differs. Only one map is enabled at a time, and
 * Blocked disables all maps while remembering which one to restore. Axis getters multiply raw
 * values by per-device sensitivities from YuInInput settings, and optional delegates can replace
 * the jump, interact, move, look and zoom readings. A MonoBehaviour companion turns the move
 * vector into a camera-relative direction.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Users;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public sealed class YuInPlayerInput
    {
        /// <summary>
        /// Created in the constructor; every map and action property reads through this one object,
        /// so they all share a single asset.
        /// </summary>
        private readonly YuIn_Input_InputSystem_Actions _actions;
        /// <summary>
        /// The map that EnableCurrentMap turns on. It is null until the first SwitchActionMap call,
        /// and enabling then does nothing.
        /// </summary>
        private InputActionMap _currentMap;
        /// <summary>
        /// While true, every map stays disabled, but _currentMap is still updated so that
        /// unblocking enables the most recently chosen map.
        /// </summary>
        private bool _blocked;

        public InputUser User { get; private set; }
        public InputActionAsset ActionsAsset => _actions.asset;
        /// <summary>
        /// Starts at Unknown, the enum's first member, so look and zoom values stay unscaled until
        /// a gamepad, keyboard or mouse performs an action from this asset.
        /// </summary>
        public YuInInputType ActiveInputType { get; private set; }
        /// <summary>
        /// Raised only when the type actually changes, not on every performed action.
        /// </summary>
        public event Action<YuInInputType> OnActiveInputTypeChanged;
        public YuIn_Input_InputSystem_Actions.PlayerActions Player => _actions.Player;

        public YuIn_Input_InputSystem_Actions.UIActions UI => _actions.UI;

        private InputAction Zoom => Player.Zoom;
        public InputAction Jump => Player.Jump;
        private InputAction Look => Player.Look;
        public InputAction AimCamera => Player.AimCamera;
        public InputAction FreeCamera => Player.FreeCamera;
        public InputAction FreeCameraReset => Player.FreeCameraReset;
        private InputAction LookHorizontal => Player.LookHorizontal;
        private InputAction LookVertical => Player.LookVertical;
        private InputAction Move => Player.Move;
        public InputAction VehicleBrake => Player.VehicleBrake;
        public InputAction SelectLeft => Player.SelectLeft;
        public InputAction SelectDown => Player.SelectDown;
        public InputAction SelectUp => Player.SelectUp;
        public InputAction SelectRight => Player.SelectRight;
        public InputAction Sprint => Player.Sprint;
        public InputAction Walk => Player.Walk;
        public InputAction PrimaryAttack => Player.PrimaryAttack;
        public InputAction Interact => Player.Interact;
        public InputAction F1 => Player.F1;
        public InputAction F2 => Player.F2;
        public InputAction F3 => Player.F3;
        public InputAction F4 => Player.F4;
        public InputAction F5 => Player.F5;
        public InputAction F6 => Player.F6;
        public InputAction F7 => Player.F7;
        public InputAction F8 => Player.F8;
        public InputAction F9 => Player.F9;
        public InputAction F10 => Player.F10;
        public InputAction KeyP => Player.KeyP;
        public InputAction Backspace => Player.Backspace;
        public InputAction Delete => Player.Delete;
        public InputAction Enter => Player.Enter;
        public InputAction PauseInPlayer => Player.Pause;
        public InputAction PauseInUi => UI.Pause;

        /// <summary>
        /// Assigning the current value does nothing. Blocking disables every map in the asset, and
        /// unblocking enables only _currentMap through EnableCurrentMap.
        /// </summary>
        public bool Blocked
        {
            get => _blocked;
            set
            {
                if (_blocked == value) return;

                _blocked = value;

                if (_blocked)
                {
                    _actions.Disable();
                    return;
                }

                EnableCurrentMap();
            }
        }

        /// <summary>
        /// These read the map's own enabled flag, so they reflect both Blocked and the last map
        /// switch.
        /// </summary>
        public bool IsPlayerInputEnabled => _actions.Player.enabled;
        public bool IsUiInputEnabled => _actions.UI.enabled;
        /// <summary>
        /// The Down properties use WasPressedThisFrame, which is true only in the frame the press
        /// began; the Hold properties further down use IsPressed, which stays true while the
        /// control is held.
        /// </summary>
        public bool IsF1Down => F1.WasPressedThisFrame();
        public bool IsF2Down => F2.WasPressedThisFrame();
        public bool IsF3Down => F3.WasPressedThisFrame();
        public bool IsF4Down => F4.WasPressedThisFrame();
        public bool IsF5Down => F5.WasPressedThisFrame();
        public bool IsF6Down => F6.WasPressedThisFrame();
        public bool IsF7Down => F7.WasPressedThisFrame();
        public bool IsF8Down => F8.WasPressedThisFrame();
        public bool IsF9Down => F9.WasPressedThisFrame();
        public bool IsF10Down => F10.WasPressedThisFrame();
        public bool IsBackspaceDown => Backspace.WasPressedThisFrame();
        public bool IsDeleteDown => Delete.WasPressedThisFrame();
        public bool IsEnterDown => Enter.WasPressedThisFrame();
        public bool IsVehicleBrakeHold => VehicleBrake.IsPressed();
        public bool IsAimCameraHold => AimCamera.IsPressed();
        public bool IsFreeCameraHold => FreeCamera.IsPressed();
        public bool IsFreeCameraResetHold => FreeCameraReset.IsPressed();
        public Func<bool> ExternalJumpDownFunc { get; set; }
        /// <summary>
        /// When ExternalJumpDownFunc is set, its result is used and the Jump action is not read;
        /// when it is null, the action decides.
        /// </summary>
        public bool IsJumpDown => ExternalJumpDownFunc?.Invoke() ?? Jump.WasPressedThisFrame();
        public Func<bool> ExternalInteractDownFunc { get; set; }
        /// <summary>
        /// Same override rule as jump: a non-null delegate replaces the Interact action entirely.
        /// </summary>
        public bool IsInteractDown => ExternalInteractDownFunc?.Invoke() ?? Interact.WasPressedThisFrame();
        public bool IsSelectLeftDown => SelectLeft.WasPressedThisFrame();
        public bool IsSelectDownDown => SelectDown.WasPressedThisFrame();
        public bool IsSelectUpDown => SelectUp.WasPressedThisFrame();
        public bool IsSelectRightDown => SelectRight.WasPressedThisFrame();
        public bool IsPrimaryAttackDown => PrimaryAttack.WasPressedThisFrame();
        /// <summary>
        /// Pause is bound in both maps. The Player action is read while the Player map is enabled;
        /// otherwise the UI action is read, including while Blocked.
        /// </summary>
        public bool IsPauseDown => IsPlayerInputEnabled ? PauseInPlayer.WasPressedThisFrame() : PauseInUi.WasPressedThisFrame();
        public bool IsSprintHold => Sprint.IsPressed();
        public bool IsWalkHold => Walk.IsPressed();

        /// <summary>
        /// Creates the actions but enables no map; Initialize or a map switch must run before any
        /// action reports input.
        /// </summary>
        public YuInPlayerInput()
        {
            _actions = new YuIn_Input_InputSystem_Actions();
        }

        /// <summary>
        /// Stores the user even when it is invalid. In that case it only logs, so no actions are
        /// associated, no handler is registered and no map is enabled. Removing the handler before
        /// adding it keeps repeated calls from registering it twice.
        /// </summary>
        public void Initialize(InputUser user)
        {
            User = user;

            if (!User.valid)
            {
                Debug.LogWarning($"[{GetType().Name}] InputUser is invalid.");
                return;
            }

            User.AssociateActionsWithUser(_actions.asset);

            //입력 장치 변경을 감지하는 역할입니다!
            InputSystem.onActionChange -= OnActionChange;
            InputSystem.onActionChange += OnActionChange;

            // Enables the Player map, or only records it as current while Blocked.
            SwitchMapToPlayer();

            Debug.Log($"[{GetType().Name}] initialized.");
        }

        /// <summary>
        /// onActionChange reports actions from every asset in the application, so these checks keep
        /// only performed actions from this instance's asset. The device of the triggering control
        /// then decides the type. Devices that are neither gamepad, keyboard nor mouse leave the
        /// type unchanged, so this handler never sets Touch.
        /// </summary>
        private void OnActionChange(object obj, InputActionChange change)
        {
            if (change != InputActionChange.ActionPerformed) return;
            if (obj is not InputAction action) return;
            if (action.actionMap == null) return;
            if (action.actionMap.asset != _actions.asset) return;

            // activeControl can be null, so the device is taken through a null-conditional access
            // and the method returns when none is found.
            InputDevice device = action.activeControl?.device;
            if (device == null) return;

            //FindGamepad
            if (device is Gamepad)
            {
                SetActiveInputType(YuInInputType.Gamepad);
                return;
            }

            //FindKeyboardAndMouse
            if (device is not Keyboard && device is not Mouse)
            {
                return;
            }

            SetActiveInputType(YuInInputType.KeyboardMouse);
        }
        /// <summary>
        /// A no-op when the type is unchanged, so listeners fire once per switch. For example, two
        /// gamepad presses in a row raise the event only for the first press.
        /// </summary>
        private void SetActiveInputType(YuInInputType type)
        {
            if (ActiveInputType == type) return;

            ActiveInputType = type;

            OnActiveInputTypeChanged?.Invoke(type);

            Debug.Log($"[{GetType().Name}] {$"Active input changed to {type}."}");
        }
        public void SwitchMapToPlayer()
        {
            SwitchActionMap(Player);
        }

        public void SwitchMapToUI()
        {
            SwitchActionMap(UI);
        }

        /// <summary>
        /// Disables the whole asset first so the previous map is turned off, then enables the new
        /// one unless Blocked is set.
        /// </summary>
        private void SwitchActionMap(InputActionMap map)
        {
            _currentMap = map;

            _actions.Disable();

            EnableCurrentMap();
        }

        /// <summary>
        /// Shared by map switching and unblocking, so both honour Blocked in the same way.
        /// </summary>
        private void EnableCurrentMap()
        {
            if (_blocked)
            {
                return;
            }

            _currentMap?.Enable();
        }

        /// <summary>
        /// Scans the user's paired devices for any Gamepad and returns false when User is invalid.
        /// </summary>
        public bool HasGamepad
        {
            get
            {
                if (!User.valid) return false;

                foreach (var device in User.pairedDevices)
                {
                    if (device is Gamepad)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same scan as HasGamepad, looking for a Keyboard among the paired devices.
        /// </summary>
        public bool HasKeyboard
        {
            get
            {
                if (!User.valid) return false;

                foreach (var device in User.pairedDevices)
                {
                    if (device is Keyboard)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Same scan again, looking for a Mouse.
        /// </summary>
        public bool HasMouse
        {
            get
            {
                if (!User.valid) return false;

                foreach (var device in User.pairedDevices)
                {
                    if (device is Mouse)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Writes one log line per paired device with its display name and layout, or a single line
        /// when the user is invalid.
        /// </summary>
        public void LogDevices()
        {
            if (!User.valid)
            {
                Debug.Log($"[{GetType().Name}] InputUser is invalid.");
                return;
            }

            Debug.Log($"[{GetType().Name}] devices:");

            foreach (var device in User.pairedDevices)
            {
                Debug.Log($"    {device.displayName} ({device.layout})");
            }
        }
        /// <summary>
        /// Uses a new builder on each call. The returned struct is readonly, so later input does
        /// not change a snapshot that has already been taken.
        /// </summary>
        public InputSnapshot GetInputSnapshot()
        {
            return new YuInInputSnapshotBuilder().Load(this).Build();
        }
        /// <summary>
        /// An immutable copy of input values. Its only constructor is internal and takes a builder,
        /// so code outside the assembly can obtain only default instances, with all flags false and
        /// all vectors zero. IsAimCameraHold and AimCameraHold are separate values, each copied
        /// from its own builder member.
        /// </summary>
        public readonly struct InputSnapshot
        {
            public Vector2 MoveVector { get; }
            public Vector2 LookVector { get; }
            public float ZoomAxis { get; }

            public bool IsAimCameraHold { get; }

            public bool PrimaryAttackDown { get; }
            public bool PrimaryAttackHold { get; }

            public bool InteractDown { get; }
            public bool InteractHold { get; }

            public bool CrouchDown { get; }
            public bool CrouchHold { get; }

            public bool JumpDown { get; }
            public bool JumpHold { get; }

            public bool SelectLeftDown { get; }
            public bool SelectLeftHold { get; }

            public bool SelectDownDown { get; }
            public bool SelectDownHold { get; }

            public bool SelectUpDown { get; }
            public bool SelectUpHold { get; }

            public bool SelectRightDown { get; }
            public bool SelectRightHold { get; }

            public bool WalkDown { get; }
            public bool WalkHold { get; }

            public bool SprintDown { get; }
            public bool SprintHold { get; }

            public bool VehicleBrakeDown { get; }
            public bool VehicleBrakeHold { get; }

            public bool AimCameraDown { get; }
            public bool AimCameraHold { get; }

            public bool FreeCameraDown { get; }
            public bool FreeCameraHold { get; }

            public bool FreeCameraResetDown { get; }
            public bool FreeCameraResetHold { get; }

            public bool PauseDown { get; }
            public bool PauseHold { get; }

            public bool F1Down { get; }
            public bool F1Hold { get; }

            public bool F2Down { get; }
            public bool F2Hold { get; }

            public bool F3Down { get; }
            public bool F3Hold { get; }

            public bool F4Down { get; }
            public bool F4Hold { get; }

            public bool F5Down { get; }
            public bool F5Hold { get; }

            public bool F6Down { get; }
            public bool F6Hold { get; }

            public bool F7Down { get; }
            public bool F7Hold { get; }

            public bool F8Down { get; }
            public bool F8Hold { get; }

            public bool F9Down { get; }
            public bool F9Hold { get; }

            public bool F10Down { get; }
            public bool F10Hold { get; }

            public bool BackspaceDown { get; }
            public bool BackspaceHold { get; }

            public bool DeleteDown { get; }
            public bool DeleteHold { get; }

            public bool EnterDown { get; }
            public bool EnterHold { get; }

            public bool UiSubmitDown { get; }
            public bool UiSubmitHold { get; }

            public bool UiCancelDown { get; }
            public bool UiCancelHold { get; }

            public bool UiClickDown { get; }
            public bool UiClickHold { get; }

            public bool UiRightClickDown { get; }
            public bool UiRightClickHold { get; }

            public bool UiMiddleClickDown { get; }
            public bool UiMiddleClickHold { get; }

            /// <summary>
            /// Copies each builder member one to one. A new input needs a property here, an
            /// assignment here and a matching builder member, or it will stay at its default.
            /// </summary>
            internal InputSnapshot(YuInInputSnapshotBuilder builder)
            {
                MoveVector = builder.MoveVector;
                LookVector = builder.LookVector;
                ZoomAxis = builder.ZoomAxis;

                IsAimCameraHold = builder.IsAimCameraHold;

                PrimaryAttackDown = builder.PrimaryAttackDown;
                PrimaryAttackHold = builder.PrimaryAttackHold;

                InteractDown = builder.InteractDown;
                InteractHold = builder.InteractHold;

                CrouchDown = builder.CrouchDown;
                CrouchHold = builder.CrouchHold;

                JumpDown = builder.JumpDown;
                JumpHold = builder.JumpHold;

                SelectLeftDown = builder.SelectLeftDown;
                SelectLeftHold = builder.SelectLeftHold;

                SelectDownDown = builder.SelectDownDown;
                SelectDownHold = builder.SelectDownHold;

                SelectUpDown = builder.SelectUpDown;
                SelectUpHold = builder.SelectUpHold;

                SelectRightDown = builder.SelectRightDown;
                SelectRightHold = builder.SelectRightHold;

                WalkDown = builder.WalkDown;
                WalkHold = builder.WalkHold;

                SprintDown = builder.SprintDown;
                SprintHold = builder.SprintHold;

                VehicleBrakeDown = builder.VehicleBrakeDown;
                VehicleBrakeHold = builder.VehicleBrakeHold;

                AimCameraDown = builder.AimCameraDown;
                AimCameraHold = builder.AimCameraHold;

                FreeCameraDown = builder.FreeCameraDown;
                FreeCameraHold = builder.FreeCameraHold;

                FreeCameraResetDown = builder.FreeCameraResetDown;
                FreeCameraResetHold = builder.FreeCameraResetHold;

                PauseDown = builder.PauseDown;
                PauseHold = builder.PauseHold;

                F1Down = builder.F1Down;
                F1Hold = builder.F1Hold;

                F2Down = builder.F2Down;
                F2Hold = builder.F2Hold;

                F3Down = builder.F3Down;
                F3Hold = builder.F3Hold;

                F4Down = builder.F4Down;
                F4Hold = builder.F4Hold;

                F5Down = builder.F5Down;
                F5Hold = builder.F5Hold;

                F6Down = builder.F6Down;
                F6Hold = builder.F6Hold;

                F7Down = builder.F7Down;
                F7Hold = builder.F7Hold;

                F8Down = builder.F8Down;
                F8Hold = builder.F8Hold;

                F9Down = builder.F9Down;
                F9Hold = builder.F9Hold;

                F10Down = builder.F10Down;
                F10Hold = builder.F10Hold;

                BackspaceDown = builder.BackspaceDown;
                BackspaceHold = builder.BackspaceHold;

                DeleteDown = builder.DeleteDown;
                DeleteHold = builder.DeleteHold;

                EnterDown = builder.EnterDown;
                EnterHold = builder.EnterHold;

                UiSubmitDown = builder.UiSubmitDown;
                UiSubmitHold = builder.UiSubmitHold;

                UiCancelDown = builder.UiCancelDown;
                UiCancelHold = builder.UiCancelHold;

                UiClickDown = builder.UiClickDown;
                UiClickHold = builder.UiClickHold;

                UiRightClickDown = builder.UiRightClickDown;
                UiRightClickHold = builder.UiRightClickHold;

                UiMiddleClickDown = builder.UiMiddleClickDown;
                UiMiddleClickHold = builder.UiMiddleClickHold;
            }
        }
        /// <summary>
        /// When set, MoveVector returns this delegate's result without any sensitivity scaling.
        /// </summary>
        public Func<Vector2> ExternalMoveFunc { get; set; }
        /// <summary>
        /// Only gamepad input is scaled. Keyboard, mouse and Unknown return the raw vector. For
        /// example, a stick value of (0.5, 1) with MoveSensitivity 2 gives (1, 2).
        /// </summary>
        public Vector2 MoveVector
        {
            get
            {
                if (ExternalMoveFunc != null) return ExternalMoveFunc();
                    var v = Move.ReadValue<Vector2>();

                    if (ActiveInputType == YuInInputType.Gamepad)
                    {
                        v *= YuInInput.GamepadSettings.MoveSensitivity;
                    }

                    return v;
            }
        }
        /// <summary>
        /// When set, LookVector returns this delegate's result unscaled.
        /// </summary>
        public Func<Vector2> ExternalLookFunc { get; set; }
        /// <summary>
        /// Both device kinds are scaled by their own LookSensitivity, while Unknown and Touch
        /// return the raw value. For example, a mouse delta of (10, -4) with sensitivity 0.1 gives
        /// (1, -0.4).
        /// </summary>
        public Vector2 LookVector
        {
            get
            {
                if (ExternalLookFunc != null) return ExternalLookFunc();
                    var v = Look.ReadValue<Vector2>();

                    return ActiveInputType switch
                    {
                        YuInInputType.KeyboardMouse => v * YuInInput.KeyboardMouseSettings.LookSensitivity,
                        YuInInputType.Gamepad => v * YuInInput.GamepadSettings.LookSensitivity,
                        _ => v
                    };

            }
        }
        /// <summary>
        /// Used only by ZoomAxis.
        /// </summary>
        public Func<float> ExternalZoomFunc { get; set; }

        /// <summary>
        /// Scaled the same way as LookVector but reads the single-axis action, and no external
        /// delegate can replace it.
        /// </summary>
        public float LookHorizontalAxis
        {
            get
            {
                    var v = LookHorizontal.ReadValue<float>();

                    return ActiveInputType switch
                    {
                        YuInInputType.KeyboardMouse => v * YuInInput.KeyboardMouseSettings.LookSensitivity,
                        YuInInputType.Gamepad => v * YuInInput.GamepadSettings.LookSensitivity,
                        _ => v
                    };

            }
        }

        /// <summary>
        /// Same scaling as LookHorizontalAxis, applied to the vertical axis action.
        /// </summary>
        public float LookVerticalAxis
        {
            get
            {
                var v = LookVertical.ReadValue<float>();

                return ActiveInputType switch
                {
                    YuInInputType.KeyboardMouse => v * YuInInput.KeyboardMouseSettings.LookSensitivity,
                    YuInInputType.Gamepad => v * YuInInput.GamepadSettings.LookSensitivity,
                    _ => v
                };
            }
        }
        public float ZoomAxis
        {
            get
            {
                // A non-null ExternalZoomFunc replaces the zoom value and is returned without
                // scaling. Mouse scroll and gamepad zoom use separate sensitivities, for example
                // with a scroll of 120 and a sensitivity of 0.01 the result is 1.2.
                if (ExternalZoomFunc != null) return ExternalZoomFunc();
                var v = Zoom.ReadValue<float>();

                return ActiveInputType switch
                {
                    YuInInputType.KeyboardMouse => v * YuInInput.KeyboardMouseSettings.ZoomSensitivity,
                    YuInInputType.Gamepad => v * YuInInput.GamepadSettings.ZoomSensitivity,
                    _ => v
                };
            }
        }
        /// <summary>
        /// Unknown is the initial value of ActiveInputType; no code in this file ever assigns
        /// Touch.
        /// </summary>
        public enum YuInInputType
        {
            Unknown,
            KeyboardMouse,
            Gamepad,
            Touch
        }
    }

    /// <summary>
    /// Resolves the main camera and the default player input lazily on first use, then combines
    /// them to give movement and rotation directions relative to the camera.
    /// </summary>
    public sealed class YuInPlayerInputMono : TaltaLorMonoBehaviour
    {
        Camera _mainCamera;

        Camera MainCamera
        {
            get
            {
                // Unity's overloaded equality treats a destroyed camera as null, so a replacement
                // main camera is found after the old one is destroyed. If no main camera exists,
                // null is returned and the lookup is tried again on the next access.
                if (_mainCamera == null)
                {
                    _mainCamera = Camera.main;
                }
                return _mainCamera;
            }
        }

        YuInPlayerInput _playerInput;
        public YuInPlayerInput PlayerInput
        {
            get
            {
                // Cached after the first non-null value, so a later change to
                // YuInInput.PlayerDefault is not seen here. A null default is looked up again on
                // each access.
                if (_playerInput == null)
                {
                    _playerInput = YuInInput.PlayerDefault;
                }
                return _playerInput;
            }
        }

        /// <summary>
        /// Passes MoveVector, which may be scaled or come from ExternalMoveFunc, together with the
        /// given up vector to a camera extension.
        /// </summary>
        public Vector3 MoveDirectionByCamera(Vector3 up)
        {
            return MainCamera.ExtCameraRelativeDirection3(PlayerInput.MoveVector, up);
        }

        /// <summary>
        /// Depends only on the camera's orientation and the up vector; it reads no input.
        /// </summary>
        public Vector3 RotateDirectionByCamera(Vector3 up)
        {
            return MainCamera.ExtCameraForwardAsRotateDirection(up);
        }
    }
}
