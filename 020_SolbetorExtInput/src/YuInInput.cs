/*
 * Keeps one process-wide default player input, created lazily on first access or before the first
 * scene loads, whichever comes first. Creation makes an InputUser with no devices, pairs the
 * current keyboard and mouse and the first connected gamepad, then hands that user to the player
 * object. It also listens for device changes, so a gamepad added or reconnected later is paired if
 * the player has none. PlayerDefault, BlockAll and UnblockAll each run the lazy initialization
 * before touching the player.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Users;

namespace Solbetor.ExtInput
{
    public static class YuInInput
    {
        private static YuInPlayerInput _playerDefault;
        /// <summary>
        /// Set before any creation work, so a re-entrant call during setup returns at once instead
        /// of building a second player.
        /// </summary>
        private static bool _initialized;

        public static YuInPlayerInput PlayerDefault
        {
            get
            {
                EnsureInitialized();
                return _playerDefault;
            }
        }

        /// <summary>
        /// BeforeSceneLoad creates the player before scene objects ask for it; the lazy getter
        /// covers earlier callers, and the flag makes both paths run once.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Initialize()
        {
            EnsureInitialized();
        }

        private static void EnsureInitialized()
        {
            if (_initialized)
                return;

            _initialized = true;
            CreateDefaultPlayer();

            // Removing first means the handler is never attached twice to onDeviceChange.
            InputSystem.onDeviceChange -= OnDeviceChange;
            InputSystem.onDeviceChange += OnDeviceChange;
        }

        private static void CreateDefaultPlayer()
        {
            _playerDefault = new YuInPlayerInput();

            // The user starts empty, so only the devices paired below are attached;
            // Keyboard.current and Mouse.current may be null, which the helpers skip.
            var user = InputUser.CreateUserWithoutPairedDevices();
            PairKeyboard(user);
            PairMouse(user);

            // Only the first entry of Gamepad.all is paired here.
            var gamepads = Gamepad.all;
            if (gamepads.Count > 0)
            {
                InputUser.PerformPairingWithDevice(gamepads[0], user);
                Debug.Log($"[YuInInput] Gamepad paired: {gamepads[0].displayName}");
            }

            // Initialize runs after pairing, so the player receives a user with its devices
            // already attached.
            _playerDefault.Initialize(user);
            _playerDefault.LogDevices();
        }

        private static void PairKeyboard(InputUser user)
        {
            if (Keyboard.current != null)
                InputUser.PerformPairingWithDevice(Keyboard.current, user);
        }

        private static void PairMouse(InputUser user)
        {
            if (Mouse.current != null)
                InputUser.PerformPairingWithDevice(Mouse.current, user);
        }

        private static void OnDeviceChange(InputDevice device, InputDeviceChange change)
        {
            // Only gamepads are handled; a keyboard or mouse connected later is not paired by this
            // handler.
            if (device is not Gamepad gamepad)
                return;

            switch (change)
            {
                case InputDeviceChange.Added:
                case InputDeviceChange.Reconnected:
                    PairGamepadIfNeeded(gamepad);
                    break;
                // Disconnect and removal only log and do not unpair; other change kinds fall
                // through untouched.
                case InputDeviceChange.Disconnected:
                case InputDeviceChange.Removed:
                    Debug.Log($"[YuInInput] Gamepad unavailable: {gamepad.displayName}");
                    break;
            }
        }

        private static void PairGamepadIfNeeded(Gamepad gamepad)
        {
            EnsureInitialized();

            // Pairs only while the user is valid and the player reports no gamepad, so a second
            // controller is left alone.
            if (!_playerDefault.User.valid || _playerDefault.HasGamepad)
                return;

            InputUser.PerformPairingWithDevice(gamepad, _playerDefault.User);
            Debug.Log($"[YuInInput] Gamepad paired: {gamepad.displayName}");
        }

        public static void BlockAll()
        {
            EnsureInitialized();
            _playerDefault.Blocked = true;
        }

        public static void UnblockAll()
        {
            EnsureInitialized();
            _playerDefault.Blocked = false;
        }

        /// <summary>
        /// Created at class load, independent of the lazy player initialization.
        /// </summary>
        public static readonly YuInKeyboardMouseSettings KeyboardMouseSettings = new YuInKeyboardMouseSettings();
        public static readonly YuInGamepadSettings GamepadSettings = new YuInGamepadSettings();
    }
}
