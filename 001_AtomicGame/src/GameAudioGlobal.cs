/*
 * Keeps one scene audio entity across scene loads and exposes it through the game audio interface.
 */
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Game
{
    public sealed class GameAudioGlobal : TaltaLorSingletonDontDestroyOnLoad<GameAudioGlobal>
    {
        [SerializeField] private GameAudioSceneEntity _gameAudio;

        public IGameAudio GameAudio => _gameAudio;
    }
}
