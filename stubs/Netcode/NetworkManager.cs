// Stand-in for Unity Netcode's NetworkManager: one process is the host (server and local client 0); no socket is opened.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Netcode
{
    public class NetworkManager : MonoBehaviour
    {
        /// <summary>
        /// Fixed at 30 ticks per second here; the library reads its tick rate from NetworkConfig,
        /// which has no such setting in this stub.
        /// </summary>
        private const uint TickRate = 30;

        private readonly Dictionary<ulong, NetworkClient> _clients = new();
        private readonly List<NetworkObject> _spawned = new();
        private float _tickTime;
        private int _tick;

        public NetworkConfig NetworkConfig = new NetworkConfig();

        public static NetworkManager Singleton { get; private set; }

        public bool IsServer { get; private set; }
        public bool IsHost { get; private set; }
        public bool IsListening { get; private set; }
        public ulong LocalClientId { get; private set; }
        public NetworkTickSystem NetworkTickSystem { get; private set; }
        public NetworkTime ServerTime => new NetworkTime(_tick, Math.Max(0f, _tickTime) * TickRate);
        public IReadOnlyDictionary<ulong, NetworkClient> ConnectedClients => _clients;
        public Action<ConnectionApprovalRequest, ConnectionApprovalResponse> ConnectionApprovalCallback { get; set; }

        public event Action<ulong> OnClientConnectedCallback;
        public event Action<ulong> OnClientDisconnectCallback;

        private void OnEnable() => Singleton = this;

        private void OnDestroy()
        {
            if (Singleton == this) Singleton = null;
        }

        /// <summary>Server and local client 0 in this process: approves client 0, spawns the scene's network objects, then ticks.</summary>
        public bool StartHost()
        {
            if (IsListening) return false;
            IsServer = IsHost = IsListening = true;
            LocalClientId = 0;
            _tick = 0;
            _tickTime = 0f;
            NetworkTickSystem = new NetworkTickSystem(TickRate);

            var response = new ConnectionApprovalResponse();
            if (ConnectionApprovalCallback != null)
                ConnectionApprovalCallback(new ConnectionApprovalRequest(), response);
            else
                response.Approved = response.CreatePlayerObject = true;
            if (response.Approved)
            {
                _clients[LocalClientId] = new NetworkClient();
                if (response.CreatePlayerObject && NetworkConfig.PlayerPrefab)
                    Instantiate(NetworkConfig.PlayerPrefab).GetComponent<NetworkObject>().SpawnAsPlayerObject(LocalClientId);
            }

            foreach (var networkObject in FindObjectsByType<NetworkObject>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
                if (!networkObject.IsSpawned) networkObject.Spawn();
            if (response.Approved) OnClientConnectedCallback?.Invoke(LocalClientId);
            return true;
        }

        /// <summary>No server runs in another process to be reached: the connection fails.</summary>
        public bool StartClient() => false;

        public void Shutdown()
        {
            foreach (var networkObject in _spawned.ToArray())
                if (networkObject) networkObject.Despawn();
            _spawned.Clear();
            _clients.Clear();
            IsServer = IsHost = IsListening = false;
            NetworkTickSystem = null;
        }

        internal void Register(NetworkObject networkObject) => _spawned.Add(networkObject);

        internal void SetPlayerObject(ulong clientId, NetworkObject networkObject)
        {
            if (_clients.TryGetValue(clientId, out var client)) client.PlayerObject = networkObject;
        }

        private void Update()
        {
            if (!IsListening) return;
            _tickTime += Time.unscaledDeltaTime;
            var step = 1f / TickRate;
            while (IsListening && _tickTime >= step - 1e-6f)
            {
                _tickTime -= step;
                _tick++;
                NetworkTickSystem.RaiseTick();
            }
        }

        public sealed class ConnectionApprovalRequest
        {
        }

        public sealed class ConnectionApprovalResponse
        {
            public bool Approved;
            public bool CreatePlayerObject;
            /// <summary>
            /// Not read in this stub: StartHost settles approval as soon as the callback returns,
            /// whereas the library holds a pending connection until it is resolved.
            /// </summary>
            public bool Pending;
        }
    }

    [Serializable]
    public class NetworkConfig
    {
        public GameObject PlayerPrefab;
    }

    public class NetworkClient
    {
        public NetworkObject PlayerObject;
    }

    public readonly struct NetworkTime
    {
        public NetworkTime(int tick, double partial = 0) => (Tick, TickWithPartial) = (tick, tick + partial);

        public int Tick { get; }
        public double TickWithPartial { get; }
    }

    public class NetworkTickSystem
    {
        public NetworkTickSystem(uint tickRate) => TickRate = tickRate;

        public uint TickRate { get; }

        public event Action Tick;

        internal void RaiseTick() => Tick?.Invoke();
    }
}
