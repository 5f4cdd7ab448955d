using System;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Persistent state of the game: the flow (menus, loading, gameplay) and, within gameplay, the
    /// play state. Each change raises its event with the old and the new value.
    /// </summary>
    public sealed class YuGfGameFlow : TaltaLorSingletonDontDestroyOnLoad<YuGfGameFlow>
    {
        public event Action<YuGfGameFlowState, YuGfGameFlowState> OnGameFlow;
        public event Action<YuGfGamePlayState, YuGfGamePlayState> OnGamePlay;

        /// <summary>
        /// True when the application goes to the background, false when it comes back.
        /// </summary>
        public event Action<bool> OnPausedResumedChanged;

        private YuGfGameFlowState _gameFlow;
        private YuGfGamePlayState _gamePlay;

        /// <summary>
        /// Reaching Gameplay starts play (the play state becomes Playing) and reaching Lobby sets the play
        /// state Lobby; no other flow state changes it.
        /// </summary>
        public YuGfGameFlowState GameFlow
        {
            get => _gameFlow;
            set
            {
                if (_gameFlow == value)
                {
                    return;
                }

                YuGfGameFlowState oldState = _gameFlow;
                _gameFlow = value;
                OnGameFlow?.Invoke(oldState, value);

                if (value == YuGfGameFlowState.Gameplay)
                {
                    SetGamePlay(YuGfGamePlayState.Playing);
                }
                else if (value == YuGfGameFlowState.Lobby)
                {
                    SetGamePlay(YuGfGamePlayState.Lobby);
                }
            }
        }

        public bool IsPaused => _gamePlay == YuGfGamePlayState.Pause;

        public bool IsPlaying => _gamePlay == YuGfGamePlayState.Playing;

        public void SetPause() => SetGamePlay(YuGfGamePlayState.Pause);

        public void SetPlaying() => SetGamePlay(YuGfGamePlayState.Playing);

        /// <summary>
        /// Loading leaves play, so pause and play input do nothing until the next Gameplay.
        /// </summary>
        public void SetLoading()
        {
            GameFlow = YuGfGameFlowState.Loading;
            SetGamePlay(YuGfGamePlayState.None);
        }

        private void SetGamePlay(YuGfGamePlayState value)
        {
            if (_gamePlay == value)
            {
                return;
            }

            YuGfGamePlayState oldState = _gamePlay;
            _gamePlay = value;
            OnGamePlay?.Invoke(oldState, value);
            YuGfGamePlayEventBus.Publish(oldState, value);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            OnPausedResumedChanged?.Invoke(pauseStatus);
        }
    }
}
