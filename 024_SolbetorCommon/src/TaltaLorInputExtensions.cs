/*
 * Converts between TaltaLorInputControlScheme values and control scheme names, re-pairs a
 * PlayerInput to chosen devices, and polls whether any keyboard, mouse or gamepad input is held.
 * Both lookup tables are built once. ExtSwitchDevice hands the names to the Input System as scheme
 * names, so they must match the schemes in the actions asset exactly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Users;

namespace Solbetor.Common
{
    public static class TaltaLorInputExtensions
    {
        public const string Player = "Player";
        public const string PlayerA = "PlayerA";
        public const string PlayerB = "PlayerB";

        private static readonly Dictionary<TaltaLorInputControlScheme, string> _schemeNames = new()
        {
            { TaltaLorInputControlScheme.Unknown, "Unknown"},
            { TaltaLorInputControlScheme.KeyboardMouse, "Keyboard&Mouse"},
            { TaltaLorInputControlScheme.Gamepad, "Gamepad"},
            { TaltaLorInputControlScheme.Touch, "Touch"},
            { TaltaLorInputControlScheme.Joystick, "Joystick"},
            { TaltaLorInputControlScheme.XR, "XR"}
        };

        /// <summary>
        /// Static fields initialize in textual order, so this must stay below _schemeNames.
        /// Duplicate names would make ToDictionary throw.
        /// </summary>
        private static readonly Dictionary<string, TaltaLorInputControlScheme> _namesToScheme =
            _schemeNames.ToDictionary(kv => kv.Value, kv => kv.Key);

        public static string ExtToKey(this TaltaLorInputControlScheme scheme)
        {
            return _schemeNames.GetValueOrDefault(scheme, "Unknown");
        }

        /// <summary>
        /// Unknown strings map to Unknown. A null string throws, because dictionary lookups reject
        /// null keys.
        /// </summary>
        public static TaltaLorInputControlScheme ExtToScheme(this string value)
        {
            return _namesToScheme.GetValueOrDefault(value, TaltaLorInputControlScheme.Unknown);
        }
        
        public static void ExtSwitchDevice(this PlayerInput playerInput, TaltaLorInputControlScheme controlScheme, params InputDevice[] devices)
        {
            playerInput.defaultControlScheme = controlScheme.ExtToKey();
            // Actions are disabled while pairing changes and enabled again at the end, whichever
            // branch runs.
            playerInput.actions.Disable();
            
            // With no devices, only defaultControlScheme changes and the existing pairings stay as
            // they are.
            if (devices != null && devices.Length != 0)
            {
                if (playerInput.user.valid)
                {
                    var inputUser = playerInput.user;
                    // Previously paired devices are dropped so that they do not stay attached next
                    // to the new ones.
                    foreach (var pairedDevice in inputUser.pairedDevices)
                    {
                        if (pairedDevice != null)
                        {
                            inputUser.UnpairDevice(pairedDevice);
                        }
                    }
                }
                
                foreach (var device in devices)
                {
                    InputUser.PerformPairingWithDevice(device, playerInput.user);
                }

                playerInput.user.ActivateControlScheme(playerInput.defaultControlScheme);
                
                playerInput.SwitchCurrentControlScheme(devices);
            }
            
            playerInput.actions.Enable();
        }

        public static bool IsKeyboardAnyPressed()
        {
            return Keyboard.current?.anyKey.isPressed ?? false;
        }

        public static bool IsMouseAnyPressed()
        {
            var mouse = Mouse.current;
            if (mouse == null) return false;
            
            return mouse.leftButton.isPressed ||
                   mouse.rightButton.isPressed ||
                   mouse.middleButton.isPressed;
        }

        public static bool IsKeyboardMouseAnyPressed()
        {
            return IsKeyboardAnyPressed() || IsMouseAnyPressed();
        }

        public static bool IsGamepadAnyPressed()
        {
            var gamepad = Gamepad.current;
            // Scans every control, not just buttons, so a stick or trigger that IsPressed counts
            // as pressed also returns true. The whole control list is walked on each call.
            return gamepad?.allControls.Any(c => c.IsPressed()) ?? false;
        }
    }
}
