/*
 * Player-context install step that fetches the shared NetworkManager and the scene spawn points
 * from their singletons. It passes both to the serialized player spawner. Both singletons must
 * already exist when Install runs.
 */
using AtomicEntities.PlayerContext.Core;
using Unity.Netcode;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GNO.PlayerContext
{
    public sealed class NetworkInstaller : ScenePlayerContextInstaller
    {
        [SerializeField]
        private Basic.YuGnoPlayerSpawner _spawner;
        private NetworkManager _networkManager;
        private TaltaLorSpawnPoints _spawnPoints;

        public override void Install(IPlayerContext context)
        {
            _networkManager = TaltaLorSingletonBase<Basic.YuGnoNetworkManager>.Instance.NetworkManager;
            _spawnPoints = TaltaLorSingletonBase<TaltaLorSpawnPoints>.Instance;
            _spawner.Initialize(_networkManager, _spawnPoints.SpawnPoints);
        }
    }
}
