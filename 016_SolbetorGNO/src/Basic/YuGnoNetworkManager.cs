/*
 * Holds a Netcode NetworkManager assigned in the inspector behind a singleton, so NetworkInstaller
 * can fetch it without its own scene reference.
 */
using Unity.Netcode;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GNO.Basic
{
    public sealed class YuGnoNetworkManager : TaltaLorSingletonDontDestroyOnLoad<YuGnoNetworkManager>
    {
        [SerializeField]
        private NetworkManager _networkManager;
        public NetworkManager NetworkManager => _networkManager;
    }
}
