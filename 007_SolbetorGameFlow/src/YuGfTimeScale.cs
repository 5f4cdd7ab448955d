/*
 * Persistent singleton that ties Time.timeScale to the gameplay state: Playing restores
 * YuGfDebug's TimeScaleNormalized, and every other state sets it to 0. It subscribes in StartOnce
 * and unsubscribes on destroy.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfTimeScale : TaltaLorSingletonDontDestroyOnLoad<YuGfTimeScale>
    {
        private YuGfGameFlow _gameFlow;

        protected override void StartOnce()
        {
            base.StartOnce();

            _gameFlow = TaltaLorSingletonBase<YuGfGameFlow>.Instance;

            _gameFlow.OnGamePlay += OnGamePlay;
        }

        private void UnFreeze()
        {
            // Restores the debug value rather than 1, so a debug speed setting survives a pause.
            Time.timeScale = TaltaLorSingletonBase<YuGfDebug>.Instance.TimeScaleNormalized;
        }

        private void Freeze()
        {
            Time.timeScale = 0;
        }

        private void OnGamePlay(YuGfGamePlayState oldState, YuGfGamePlayState newState)
        {
            if (newState == YuGfGamePlayState.Playing)
            {
                UnFreeze();
            }
            else
            {
                Freeze();
            }
        }

        protected override void OnDestroySafe()
        {
            // Unity's null check skips unsubscribing when the flow object is already gone.
            if (_gameFlow)
            {
                _gameFlow.OnGamePlay -= OnGamePlay;
            }
        }
    }
}
