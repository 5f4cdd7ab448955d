// Stand-in for Unity Netcode's NetworkBehaviour: ownership and side read from its NetworkObject and the host's manager.
using UnityEngine;

namespace Unity.Netcode
{
    public abstract class NetworkBehaviour : MonoBehaviour
    {
        public NetworkObject NetworkObject => GetComponent<NetworkObject>();
        public NetworkManager NetworkManager => NetworkObject && NetworkObject.NetworkManager ? NetworkObject.NetworkManager : NetworkManager.Singleton;
        public bool IsSpawned => NetworkObject && NetworkObject.IsSpawned;
        public ulong OwnerClientId => NetworkObject ? NetworkObject.OwnerClientId : 0;
        public bool IsOwner => IsSpawned && OwnerClientId == NetworkManager.LocalClientId;
        public bool IsServer => NetworkManager && NetworkManager.IsServer;

        public virtual void OnNetworkSpawn() { }

        public virtual void OnNetworkDespawn() { }

        /// <summary>
        /// Empty here; Netcode's base OnDestroy does internal cleanup.
        /// </summary>
        public virtual void OnDestroy() { }
    }
}
