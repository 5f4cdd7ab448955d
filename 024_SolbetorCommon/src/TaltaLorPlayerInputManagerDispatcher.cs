/*
 * Republishes input notifications as C# events for code that would rather subscribe than receive
 * Unity messages. Nothing in the file calls the private handlers. Unity invokes them by name when
 * a PlayerInputManager or PlayerInput on this GameObject sends message-based notifications, so
 * renaming one silently stops its event. Joined and left pass the affected PlayerInput through,
 * while the device and controls events carry no arguments. The debug logs appear only when the
 * inherited isDebugging flag is set.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using Action = System.Action;

namespace Solbetor.Common
{
    [RequireComponent(typeof(PlayerInputManager))]
    public class TaltaLorPlayerInputManagerDispatcher : Core.TaltaLorMonoBehaviour
    {
        private PlayerInputManager _playerInputManager;

        public PlayerInputManager PlayerInputManager => _playerInputManager;

        public event Action OnDeviceLostAction;
        public event Action OnDeviceRegainedAction;
        public event Action OnControlsChangedAction;
        public event Action<PlayerInput> OnPlayerJoinedAction;
        public event Action<PlayerInput> OnPlayerLeftAction;

        private void Awake()
        {
            _playerInputManager = GetComponent<PlayerInputManager>();
        }

        private void OnDeviceLost()
        {
            if (isDebugging) Debug.Log("OnDeviceLost");
            OnDeviceLostAction?.Invoke();
        }
        
        private void OnDeviceRegained()
        {
            if (isDebugging) Debug.Log("OnDeviceRegained");
            OnDeviceRegainedAction?.Invoke();
        }

        private void OnControlsChanged()
        {
            if (isDebugging) Debug.Log("OnControlsChanged");
            OnControlsChangedAction?.Invoke();
        }

        private void OnPlayerJoined(PlayerInput pi)
        {
            if (isDebugging) Debug.Log("OnPlayerJoined " + pi.name);
            OnPlayerJoinedAction?.Invoke(pi);
        }

        private void OnPlayerLeft(PlayerInput pi)
        {
            if (isDebugging) Debug.Log("OnPlayerLeft " + pi.name);
            OnPlayerLeftAction?.Invoke(pi);
        }
    }
}
