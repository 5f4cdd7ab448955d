/*
 * Networked on/off switch whose state lives in a NetworkVariable written only on the server.
 * Clients ask the server by RPC to toggle or set it. Each instance reports the value through the
 * onToggle UnityEvent at spawn and whenever the value changes.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Events;
using Solbetor.Core;

namespace Solbetor.GNO.World
{
    [RequireComponent(typeof(NetworkObject))]
    public sealed class YuGnoSwitch : NetworkBehaviour
    {
        [SerializeField] private bool _initialIsOn;
        [SerializeField] private UnityEvent<bool> onToggle;

        public bool IsOn => _isOn.Value;
        private readonly NetworkVariable<bool> _isOn = new(false);

        public override void OnNetworkSpawn()
        {
            _isOn.OnValueChanged += OnIsOnChanged;

            if (IsServer)
            {
                _isOn.Value = _initialIsOn;
            }

            // Pushes the spawn-time value to listeners, so they start in step even when no later
            // change arrives.
            ApplyState(_isOn.Value);
        }

        public override void OnNetworkDespawn()
        {
            _isOn.OnValueChanged -= OnIsOnChanged;
        }

        public void Toggle()
        {
            // Calls made before spawn are ignored, so neither the server path nor the RPC runs.
            if (!IsSpawned) return;

            if (IsServer)
                ToggleOnServer();
            else
                ToggleServerRpc();
        }

        public void SetSwitch(bool isOn)
        {
            if (!IsSpawned) return;

            if (IsServer)
                SetSwitchOnServer(isOn);
            else
                SetSwitchServerRpc(isOn);
        }

        [Rpc(SendTo.Server)]
        private void ToggleServerRpc()
        {
            ToggleOnServer();
        }

        [Rpc(SendTo.Server)]
        private void SetSwitchServerRpc(bool isOn)
        {
            SetSwitchOnServer(isOn);
        }

        private void ToggleOnServer()
        {
            SetSwitchOnServer(!_isOn.Value);
        }

        private void SetSwitchOnServer(bool isOn)
        {
            // Returns early when the value already matches, so repeated SetSwitch(true) calls
            // leave the state untouched.
            if (_isOn.Value == isOn)
                return;

            _isOn.Value = isOn;
        }

        private void OnIsOnChanged(bool previousValue, bool newValue)
        {
            ApplyState(newValue);
        }

        private void ApplyState(bool isOn)
        {
            onToggle?.Invoke(isOn);
        }
    }
}
