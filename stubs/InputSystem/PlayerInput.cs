// Stand-in for UnityEngine.InputSystem.PlayerInput and PlayerInputManager: a player's actions, user and devices, and
// the join and leave messages of the manager.
using System.Linq;
using UnityEngine.InputSystem.Users;

namespace UnityEngine.InputSystem
{
    public enum PlayerNotifications
    {
        InvokeCSharpEvents
    }

    /// <summary>
    /// While enabled with actions, the player has a user paired with every device present (the device side may
    /// re-pair with SwitchCurrentControlScheme), its actions are associated with that user and the default map (all
    /// maps without one) is enabled; the PlayerInputManagers in the scene are sent OnPlayerJoined, and OnPlayerLeft
    /// when it is disabled.
    /// </summary>
    public class PlayerInput : MonoBehaviour
    {
        private InputActionAsset _actions;
        private InputUser _user;
        private bool _joined;

        public InputActionAsset actions
        {
            get => _actions;
            set
            {
                if (_actions == value) return;
                Leave();
                _actions = value;
                if (isActiveAndEnabled) Join();
            }
        }

        public PlayerNotifications notificationBehavior { get; set; }
        public string defaultActionMap { get; set; }
        public string defaultControlScheme { get; set; }
        public bool neverAutoSwitchControlSchemes { get; set; }
        public InputUser user => _user;

        /// <summary>Only these devices stay paired with the player's user.</summary>
        public bool SwitchCurrentControlScheme(params InputDevice[] devices)
        {
            if (!_user.valid) return false;
            foreach (var d in _user.pairedDevices) _user.UnpairDevice(d);
            foreach (var d in devices) InputUser.PerformPairingWithDevice(d, _user);
            return true;
        }

        private void OnEnable() => Join();

        private void OnDisable() => Leave();

        private void Join()
        {
            if (_joined || _actions == null) return;
            _joined = true;
            if (!_user.valid)
            {
                _user = InputUser.CreateUserWithoutPairedDevices();
                foreach (var d in InputSystem.devices) InputUser.PerformPairingWithDevice(d, _user);
            }

            _user.AssociateActionsWithUser(_actions);
            var map = string.IsNullOrEmpty(defaultActionMap) ? null : _actions.FindActionMap(defaultActionMap);
            if (map != null) map.Enable();
            else _actions.Enable();
            PlayerInputManager.Notify(this, "OnPlayerJoined");
        }

        private void Leave()
        {
            if (!_joined) return;
            _joined = false;
            _actions.Disable();
            PlayerInputManager.Notify(this, "OnPlayerLeft");
        }
    }

    /// <summary>Tells the components beside it, by message, of each player that joins or leaves.</summary>
    public class PlayerInputManager : MonoBehaviour
    {
        internal static void Notify(PlayerInput player, string message)
        {
            foreach (var manager in FindObjectsByType<PlayerInputManager>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(m => m.isActiveAndEnabled))
            foreach (var mb in manager.GetComponents<MonoBehaviour>())
                Lifecycle.Send(mb, message, player);
        }
    }
}
