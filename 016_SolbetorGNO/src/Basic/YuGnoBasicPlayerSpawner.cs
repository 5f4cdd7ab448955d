/*
 * Spawns each connected client's player object on the server at one of the configured spawn
 * points. Start registers a connection approval callback that admits every client without creating
 * a player object automatically. The connected callback then instantiates the configured player
 * prefab and spawns it as that client's player. OnDestroy unsubscribes and clears the approval
 * callback only if it is still this one.
 */
using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.Basic
{
    public sealed class YuGnoBasicPlayerSpawner : MonoBehaviour
    {
        [SerializeField] private Transform[] spawnPoints;

        private NetworkManager _networkManager;

        private void Start()
        {
            _networkManager = NetworkManager.Singleton;
            _networkManager.ConnectionApprovalCallback = OnConnectionApproval;
            _networkManager.OnClientConnectedCallback += OnClientConnected;
            _networkManager.OnClientDisconnectCallback -= OnClientDisconnected;
        }

        private void OnConnectionApproval(
            NetworkManager.ConnectionApprovalRequest request,
            NetworkManager.ConnectionApprovalResponse response)
        {
            response.Approved = true;
            response.CreatePlayerObject = false;
            response.Pending = false;
        }

        private void OnClientConnected(ulong clientId)
        {
            // The callback also fires on clients, but only the server may spawn objects.
            if (!_networkManager.IsServer)
            {
                return;
            }

            if (spawnPoints == null || spawnPoints.Length == 0)
            {
                Debug.LogError("YuGnoBasicPlayerSpawner: Spawn Points are not assigned.");
                return;
            }

            // A client that already has a player object is not given a second one.
            if (_networkManager.ConnectedClients[clientId].PlayerObject != null)
            {
                return;
            }

            // Spreads players by client id. For example, client 5 with 3 points gets index 5 % 3 =
            // 2, and ids that differ by the number of points share a spot.
            var spawnIndex = (int)(clientId % (ulong)spawnPoints.Length);
            var spawnPoint = spawnPoints[spawnIndex];
            var playerObject = Instantiate(
                _networkManager.NetworkConfig.PlayerPrefab,
                spawnPoint.position,
                spawnPoint.rotation);

            playerObject.GetComponent<NetworkObject>().SpawnAsPlayerObject(clientId, false);
        }

        private void OnClientDisconnected(ulong clientId)
        {
        }

        private void OnDestroy()
        {
            if (_networkManager == null)
            {
                return;
            }

            _networkManager.OnClientConnectedCallback -= OnClientConnected;

            // Leaves the callback alone if another component has replaced it since.
            if (_networkManager.ConnectionApprovalCallback == OnConnectionApproval)
            {
                _networkManager.ConnectionApprovalCallback = null;
            }
        }
    }
}
