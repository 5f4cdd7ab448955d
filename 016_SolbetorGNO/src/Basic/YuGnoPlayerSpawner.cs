/*
 * Server-side, it approves every connection without an automatic player object and then spawns the
 * configured player prefab for each connecting client at the first spawn point. Client-side, it
 * listens for the owned player object announcing itself through a static event on
 * YuGnoPlayerSpawnerTarget, binds that player to this spawner for camera tracking, and registers
 * itself as the player's intent source. Initialize must run before clients connect, because the
 * approval and connect callbacks are only hooked there. OnEnable and OnDisable attach and detach
 * the local player, while OnDestroy unhooks the network callbacks.
 */
using System.Collections.Generic;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Unity.Netcode;
using Solbetor.Core;
using Solbetor.ExtCamera;
using Solbetor.ExtInput;
using Solbetor.GNO.Prediction;

namespace Solbetor.GNO.Basic
{
    public sealed class YuGnoPlayerSpawner : TaltaLorMonoBehaviour, IPlayerIntentReader
    {
        [SerializeField] YuCaCameraManager _cameraManager;
        [SerializeField] YuInPlayerInputMono _playerInputMono;
        NetworkManager _networkManager;
        YuGnoPlayerSpawnerTarget _localPlayer;
        /// <summary>
        /// Only index 0 of this list is read when spawning.
        /// </summary>
        IReadOnlyList<Transform> _spawnPointsSpawnPoints;

        void OnEnable()
        {
            // Subscribing before the lookup covers both orders: a player spawned later arrives
            // through the event, and one spawned earlier is caught by TryGetLocalPlayer.
            YuGnoPlayerSpawnerTarget.OnLocalPlayerSpawned += OnLocalPlayerSpawned;

            if (YuGnoPlayerSpawnerTarget.TryGetLocalPlayer(out var localPlayer))
            {
                OnLocalPlayerSpawned(localPlayer);
            }
        }

        void OnDisable()
        {
            YuGnoPlayerSpawnerTarget.OnLocalPlayerSpawned -= OnLocalPlayerSpawned;

            if (_localPlayer != null)
            {
                // Passing null makes the target clear this spawner's camera target and drop its
                // spawner reference.
                _localPlayer.Initialize(null);
            }

            _localPlayer = null;
        }

        public void Initialize(NetworkManager networkManager, IReadOnlyList<Transform> spawnPointsSpawnPoints)
        {
            _networkManager = networkManager;
            _spawnPointsSpawnPoints = spawnPointsSpawnPoints;
            // Plain assignment replaces any approval handler already set, so OnDestroy clears it
            // only if it still points here.
            _networkManager.ConnectionApprovalCallback = OnConnectionApproval;
            _networkManager.OnClientConnectedCallback += OnClientConnected;
        }

        void OnConnectionApproval(
            NetworkManager.ConnectionApprovalRequest request,
            NetworkManager.ConnectionApprovalResponse response)
        {
            response.Approved = true;
            // With automatic creation turned off, the player object exists only once SpawnPlayer
            // creates it.
            response.CreatePlayerObject = false;
            response.Pending = false;
        }

        void OnClientConnected(ulong clientId)
        {
            // The connect callback also fires on clients, and only the server may spawn network
            // objects.
            if (_networkManager.IsServer == false)
            {
                return;
            }

            SpawnPlayer(clientId);
        }

        void SpawnPlayer(ulong clientId)
        {
            if (_networkManager.ConnectedClients.TryGetValue(clientId, out var client) == false)
            {
                return;
            }

            // This guard keeps a second call for the same client from creating a duplicate player
            // object.
            if (client.PlayerObject != null)
            {
                return;
            }

            Transform spawnPoint = _spawnPointsSpawnPoints[0];
            var prefab = _networkManager.NetworkConfig.PlayerPrefab;
            var go = Instantiate(prefab, spawnPoint.position, spawnPoint.rotation);
            var networkObject = go.GetComponent<NetworkObject>();
            // The second argument is destroyWithScene, so the player object goes away when its
            // scene unloads.
            networkObject.SpawnAsPlayerObject(clientId, true);
        }

        void OnLocalPlayerSpawned(YuGnoPlayerSpawnerTarget player)
        {
            if (player == null)
            {
                return;
            }

            // The target calls back into RegisterLocalPlayer and SetCameraTarget, which is how
            // _localPlayer gets set.
            player.Initialize(this);

            var behaviour = player.GetComponent<YuGnoPlayerNetworkBehaviour>();
            if (behaviour)
            {
                behaviour.RegisterPlayerIntent(this);
            }
        }

        public void SetCameraTarget(Transform target)
        {
            if (_cameraManager == null)
            {
                return;
            }
            _cameraManager.SetTrackingTargetParent(target);
        }

        public void RegisterLocalPlayer(YuGnoPlayerSpawnerTarget player)
        {
            _localPlayer = player;
        }

        void OnDestroy()
        {
            if (_networkManager == null)
            {
                return;
            }

            _networkManager.OnClientConnectedCallback -= OnClientConnected;

            // Clearing only our own handler leaves any approval callback installed elsewhere in
            // place.
            if (_networkManager.ConnectionApprovalCallback == OnConnectionApproval)
            {
                _networkManager.ConnectionApprovalCallback = null;
            }
        }

        public PlayerIntent GetPlayerIntent(Vector3 up)
        {
            var input = _playerInputMono.PlayerInput.GetInputSnapshot();

            // Holding aim-camera gives full 3D rotation, and otherwise rotation is yaw only. Both
            // directions are computed relative to the supplied up vector.
            return new PlayerIntent
            {
                Input = input,
                RotationMode = input.IsAimCameraHold ? TaltaLorRotationMode.Full3D :  TaltaLorRotationMode.Yaw2D,
                MoveDirection = _playerInputMono.MoveDirectionByCamera(up),
                RotateDirection = _playerInputMono.RotateDirectionByCamera(up)
            };
        }
    }
}
