/*
 * Draws an immediate-mode debug panel that starts a host or a client on the Netcode singleton
 * NetworkManager and can shut the session down again. OnGUI redraws the panel every frame and
 * chooses its buttons from IsListening: before a session it shows the start buttons, and during
 * one it shows the mode and a Disconnect button. The start and stop handlers write a status string
 * that the next OnGUI frame displays. A successful start also calls OnStarted.
 */
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GNO.Basic
{
    public sealed class YuNeBasicNetworkUI : TaltaLorMonoBehaviour
    {
        [SerializeField]
        private string _address = "127.0.0.1";
        [SerializeField, Min(1)]
        private ushort _port = 7777;
        private string _status = "Not connected";
        /// <summary>
        /// Read on every access rather than cached, so a NetworkManager created later is picked up;
        /// it is null while none exists.
        /// </summary>
        private NetworkManager Manager => NetworkManager.Singleton;

        /// <summary>
        /// Runs only after a successful host or client start, and hides the cursor through the
        /// TaltaLorCursor singleton.
        /// </summary>
        private void OnStarted()
        {
            TaltaLorSingletonBase<TaltaLorCursor>.Instance.Visible = false;
        }

        private void OnGUI()
        {
            GUILayout.BeginArea(new Rect(20,20,300,300),GUI.skin.box);

            GUILayout.Label("Solbetor Network Test");
            GUILayout.Space(8);
            GUILayout.Label("Server address:");
            _address = GUILayout.TextField(_address);
            GUILayout.Label("Port:");
            // The port is shown read-only, so only the inspector value can change it.
            GUILayout.Label(_port.ToString());
            GUILayout.Space(8);

            // EndArea is called before the early return so that BeginArea and EndArea stay paired
            // for this frame.
            if (Manager == null)
            {
                GUILayout.Label("NetworkManager not found.");
                GUILayout.EndArea();
                return;
            }

            if (Manager.IsListening == false)
            {
                if (GUILayout.Button("Start Host"))
                {
                    StartHost();
                }

                if (GUILayout.Button("Start Client"))
                {
                    StartClient();
                }
            }
            else
            {
                // IsHost is checked first because a host is also a server, so both flags are true
                // for it.
                GUILayout.Label(Manager.IsHost ? "Mode: Host" :
                    Manager.IsServer ? "Mode: Server" : "Mode: Client");
                if (GUILayout.Button("Disconnect"))
                {
                    Disconnect();
                }
            }

            GUILayout.Space(8);
            GUILayout.Label("Status: " + _status);
            GUILayout.EndArea();
        }

        private void StartHost()
        {
            if (Manager.StartHost() == false)
            {
                _status = "Failed host start";
                return;
            }
            _status = "Host started";
            OnStarted();
        }

        private void StartClient()
        {
            // The address and port go into UnityTransport's connection data before StartClient,
            // because the client connects to whatever is set there when it starts.
            var transport = Manager.GetComponent<UnityTransport>();
            if (transport == null)
            {
                _status = "UnityTransport not found";
                return;
            }
            transport.ConnectionData.Address = _address;
            transport.ConnectionData.Port = _port;
            if (Manager.StartClient() == false)
            {
                _status = "Failed client connect";
                return;
            }
            // A true result from StartClient means the client started, so this status is set
            // before the server has answered.
            _status = "Client connected";
            OnStarted();
        }

        private void Disconnect()
        {
            // Once IsListening turns false, the next OnGUI frame shows the start buttons again.
            Manager.Shutdown();
            _status = "Disconnected";
        }
    }
}
