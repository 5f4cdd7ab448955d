/*
 * Singleton that drives mini-game music through one AudioEventPlayer. Between OnEnable and
 * OnDisable it listens to the game-play event bus: entering Playing starts the current handle
 * after a delay, and Completed stops it. PlayMiniGame and StopMiniGame switch the handle to the
 * mini-game or the gameplay music event.
 */
using AudioEngine;
using UnityEngine;
using Solbetor.Core;
using Solbetor.GameFlow;

namespace Game.LetsPlay
{
    public sealed class LetsPlayAudioPlayer : TaltaLorSingleton<LetsPlayAudioPlayer>
    {
        private readonly YuGfGamePlayEventBusListener _eventBus = new YuGfGamePlayEventBusListener();
        [SerializeField] private AudioEventPlayer _audioEventPlayer;

        public void PlayMiniGame()
        {
            _audioEventPlayer.PlayHandleByKey(LetsPlayBankAPI.MusicMiniGameEvent);
        }
        public void StopMiniGame()
        {
            _audioEventPlayer.PlayHandleByKey(LetsPlayBankAPI.MusicGamePlayEvent);
        }

        private void OnEnable()
        {
            // The handler is attached before Subscribe so no event is missed.
            _eventBus.OnEvent += OnEvent;
            _eventBus.Subscribe();
        }

        private void OnEvent(YuGfGamePlayEventBus obj)
        {
            Debug.Log($"[{GetType().Name}] : {obj.NewPlayState}");
            if (obj.NewPlayState == YuGfGamePlayState.Playing)
            {
                // PlayHandle runs through ExtCoroutineActionDelay with a delay of 2 instead of at
                // once.
                this.ExtCoroutineActionDelay(
                    _audioEventPlayer.PlayHandle,
                    2f
                );
            }
            else if (obj.NewPlayState == YuGfGamePlayState.Completed)
            {
                _audioEventPlayer.StopHandle();
            }
        }

        private void OnDisable()
        {
            _eventBus.Unsubscribe();
        }
    }
}
