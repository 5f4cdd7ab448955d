// Stand-in for Unity Netcode's NetworkObject: spawning on the in-process host, with an owner and the behaviours' spawn calls.
using UnityEngine;

namespace Unity.Netcode
{
    public sealed class NetworkObject : MonoBehaviour
    {
        public ulong OwnerClientId { get; private set; }
        public bool IsSpawned { get; private set; }
        public NetworkManager NetworkManager { get; private set; }

        /// <summary>Spawns this object owned by the server.</summary>
        public void Spawn(bool destroyWithScene = false) => SpawnWithOwner(0);

        public void SpawnAsPlayerObject(ulong clientId, bool destroyWithScene = false)
        {
            NetworkManager.Singleton.SetPlayerObject(clientId, this);
            SpawnWithOwner(clientId);
        }

        private void SpawnWithOwner(ulong clientId)
        {
            NetworkManager = NetworkManager.Singleton;
            OwnerClientId = clientId;
            IsSpawned = true;
            NetworkManager.Register(this);
            foreach (var behaviour in GetComponents<NetworkBehaviour>())
                behaviour.OnNetworkSpawn();
        }

        internal void Despawn()
        {
            foreach (var behaviour in GetComponents<NetworkBehaviour>())
                behaviour.OnNetworkDespawn();
            IsSpawned = false;
        }
    }
}
