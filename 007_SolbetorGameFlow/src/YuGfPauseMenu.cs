/*
 * Persistent pause screen driven by YuGfGameFlow state. StartOnce builds a hidden menu canvas from
 * the bootstrap config, with the pause button set and the Pause header, then listens for
 * play-state changes to show or hide it. Pausing and resuming go through the game flow, not the
 * canvas, so the canvas follows the state-change event. Each pause also resets the menu to its
 * root level.
 */
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfPauseMenu : TaltaLorSingletonDontDestroyOnLoad<YuGfPauseMenu>
    {
        private YuGfMenuCanvas _menuCanvas;
        private YuGfBootstrap _gameFlowBootstrap;
        private YuGfGameFlow _gameFlow;

        /// <summary>
        /// Reading this needs StartOnce to have created _menuCanvas. Setting true calls SetPause
        /// only if the game is not already paused, and setting false calls SetPlaying only if it is
        /// not already playing. The visible change comes back through OnGamePlay.
        /// </summary>
        public bool IsPaused
        {
            get => _menuCanvas.gameObject.activeSelf;
            set
            {
                if (value && !TaltaLorSingletonBase<YuGfGameFlow>.Instance.IsPaused) TaltaLorSingletonBase<YuGfGameFlow>.Instance.SetPause();
                else if (!value && !TaltaLorSingletonBase<YuGfGameFlow>.Instance.IsPlaying)
                    TaltaLorSingletonBase<YuGfGameFlow>.Instance.SetPlaying();
            }
        }

        private void OnGamePlay(YuGfGamePlayState oldState, YuGfGamePlayState newState)
        {
            switch (newState)
            {
                case YuGfGamePlayState.Pause:
                {
                    _menuCanvas.gameObject.SetActive(true);
                    _menuCanvas.gameObject.GetComponent<YuGfMenuController>()?.ResetAndReCreateButtons();
                    break;
                }
                case YuGfGamePlayState.Playing:
                    _menuCanvas.gameObject.SetActive(false);
                    break;
            }
        }

        protected override void StartOnce()
        {
            base.StartOnce();
            _gameFlow = TaltaLorSingletonBase<YuGfGameFlow>.Instance;
            _gameFlow.OnGamePlay += OnGamePlay;

            _gameFlowBootstrap = TaltaLorSingletonBase<YuGfBootstrap>.Instance;
            _menuCanvas = Instantiate(_gameFlowBootstrap.Config.menuCanvasSettings.canvasPrefab, transform);
            _menuCanvas.InitMenuConfig(_gameFlowBootstrap.Config, _gameFlowBootstrap.Config.pauseMenuButtonsConfig);
            _menuCanvas.InitSprites(_gameFlowBootstrap.Config, YuGfMenuCanvas.TitleSpriteEnum.Pause);
            // Starts hidden; OnGamePlay shows it on the first pause.
            _menuCanvas.gameObject.SetActive(false);
            TaltaLorSingletonBase<YuGfFps>.Instance.WarmUp();

            _menuCanvas.MenuController.OnResumeClick += MenuControllerOnResumeClick;
            _menuCanvas.MenuController.OnReturnMainMenuClick += MenuControllerOnReturnMainMenuClick;
        }

        /// <summary>
        /// The controller has already closed the canvas before raising this event.
        /// </summary>
        private void MenuControllerOnReturnMainMenuClick()
        {
            TaltaLorSingletonBase<YuGfSceneManager>.Instance.LoadScene(_gameFlowBootstrap.Config.mainMenuSceneName);
        }

        private void MenuControllerOnResumeClick() => IsPaused = false;

        protected override void OnDestroySafe()
        {
            if (_gameFlow) _gameFlow.OnGamePlay -= OnGamePlay;

            if (_menuCanvas != null)
            {
                _menuCanvas.MenuController.OnResumeClick -= MenuControllerOnResumeClick;
                _menuCanvas.MenuController.OnReturnMainMenuClick -= MenuControllerOnReturnMainMenuClick;
            }

            base.OnDestroySafe();
        }
    }
}
