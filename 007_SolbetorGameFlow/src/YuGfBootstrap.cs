/*
 * Resolves the shared game flow on first awake and subscribes to its flow changes. Only MainMenu
 * is handled: the first visit builds the title menu, and later visits reopen it with freshly built
 * buttons. Destroying this object removes both subscriptions.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Persistent holder of the game-flow config. It opens the title menu whenever the flow reaches
    /// MainMenu, and its Start button loads the first level.
    /// </summary>
    public sealed class YuGfBootstrap : TaltaLorSingletonDontDestroyOnLoad<YuGfBootstrap>
    {
        [SerializeField] private YuGfBootstrapConfig _config;

        private YuGfGameFlow _gameFlow;
        private YuGfMenuCanvas _titleMenuCanvas;

        public YuGfBootstrapConfig Config => _config;

        protected override void AwakeOnce()
        {
            base.AwakeOnce();
            // Kept in a field so OnDestroySafe can remove the handler from the same instance.
            _gameFlow = TaltaLorSingletonBase<YuGfGameFlow>.Instance;
            _gameFlow.OnGameFlow += OnGameFlow;
        }

        private void OnGameFlow(YuGfGameFlowState oldState, YuGfGameFlowState newState)
        {
            if (newState != YuGfGameFlowState.MainMenu)
            {
                return;
            }

            // The first build returns early without calling ResetAndReCreateButtons.
            if (_titleMenuCanvas == null)
            {
                // A child of this persistent object, built once and reopened at its root level.
                _titleMenuCanvas = Instantiate(_config.menuCanvasSettings.canvasPrefab, transform);
                _titleMenuCanvas.InitMenuConfig(_config, _config.mainMenu.menuButtonsConfig);
                _titleMenuCanvas.InitSprites(_config);
                _titleMenuCanvas.MenuController.OnStartGameClick += MenuControllerOnStartGameClick;
                return;
            }

            _titleMenuCanvas.gameObject.SetActive(true);
            _titleMenuCanvas.MenuController.ResetAndReCreateButtons();
        }

        private void MenuControllerOnStartGameClick()
        {
            // Always loads the first configured level, so levelSceneNames needs at least one
            // entry.
            TaltaLorSingletonBase<YuGfSceneManager>.Instance.LoadScene(_config.levelSceneNames[0]);
        }

        protected override void OnDestroySafe()
        {
            // The implicit bool test skips unsubscribing when the flow object was never resolved
            // or is already destroyed.
            if (_gameFlow)
            {
                _gameFlow.OnGameFlow -= OnGameFlow;
            }

            if (_titleMenuCanvas != null)
            {
                _titleMenuCanvas.MenuController.OnStartGameClick -= MenuControllerOnStartGameClick;
            }

            base.OnDestroySafe();
        }
    }
}
