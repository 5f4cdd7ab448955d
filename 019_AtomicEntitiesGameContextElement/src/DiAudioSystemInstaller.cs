/*
 * Initializes the inspector-assigned audio system and loads its banks. It then registers the
 * system with the default service locator, so the system is set up before anything can resolve it.
 */
using AtomicEntities.GameContext.Core;
using AudioEngine;
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameContext.Elements
{
    public sealed class DiAudioSystemInstaller : SceneGameContextInstaller
    {
        [SerializeField]
        private AudioSystem _audioSystem;
        [SerializeField]
        private AudioBank[] _audioBanks;

        public override void Install(IGameContext context)
        {
            _audioSystem.Initialize();
            _audioSystem.LoadBanks(_audioBanks);
            TaltaLorServiceLocator.Default.Register(_audioSystem);
        }
    }
}
