/*
 * Sets up the game cycle on a game context. It adds reactive cycle and result variables and four
 * commands that move the cycle to Starting, Playing, Paused or GameOver. It also adds a start
 * behaviour that triggers Starting and then Playing once frame timing settles. Each command first
 * sets the cycle and publishes a GameCycleEventBus, then logs. While the context is enabled, a
 * game-over-zone event sets the result to Success and runs the game-over command. The commands do
 * not check the current cycle, so any of them can run from any state.
 */
using Atomic.Elements;
using Atomic.Entities;

namespace Atomic.Game
{
    using System;
    using UnityEngine;

    [Serializable]
    public sealed class GameCycleInstaller : IGameContextInstaller
    {
        /// <summary>
        /// Frame-time ceiling in seconds. A frame's unscaled delta must not exceed it to count as
        /// stable; 0.03 is about 33 frames per second.
        /// </summary>
        [SerializeField]
        private Const<float> _targetDelta = 0.03f;
        
        /// <summary>
        /// Seconds after which the start behaviour starts the game even if the frames never
        /// settled.
        /// </summary>
        [SerializeField]
        private Const<float> _maxWaitStartTime = 10f;
        
        /// <summary>
        /// Number of consecutive stable frames needed before starting. A single slow frame resets
        /// the count.
        /// </summary>
        [SerializeField]
        private Const<int> _stableFramesRequired = 30;

        /// <summary>
        /// Created with the installer and reused on every enable and disable.
        /// </summary>
        private GameOverZoneEventBusListener _gameOverZoneEventBusListener = new GameOverZoneEventBusListener();
        
        /// <summary>
        /// Starts at None, and GameCycleStartBehaviour acts only while the cycle is still None.
        /// </summary>
        private ReactiveVariable<GameCycle> _gameCycle = new ReactiveVariable<GameCycle>(GameCycle.None);
        private ReactiveVariable<GameResult> _gameResult = new ReactiveVariable<GameResult>(GameResult.None);

        private IGameContext _gameContext;
        
        public void Install(IGameContext gameContext)
        {
            // Kept for OnEvent and TogglePause, which run outside Install.
            _gameContext = gameContext;
            
            gameContext.AddGameCycle(_gameCycle);
            gameContext.AddGameResult(_gameResult);
            
            
            //Cycle Game Start
            gameContext.AddGameStart(new Command()
                .AddAction(() =>
                {
                    // The cycle is set before publishing, so a listener that reads the context's
                    // cycle sees the new state.
                    _gameCycle.Value = GameCycle.Starting;
                    GameCycleEventBus.Publish(_gameCycle.Value, gameContext);
                })
                .AddAction(() =>
                {
                    Debug.Log("Cycle = Starting");
                }));
            
            
            //Cycle Game Play
            gameContext.AddGamePlay(new Command()
                .AddAction(() =>
                {
                    _gameCycle.Value = GameCycle.Playing;
                    GameCycleEventBus.Publish(_gameCycle.Value, gameContext);
                })
                .AddAction(() =>
                {
                    Debug.Log("Cycle = Playing");
                }));
            
            //Cycle Game Pause
            gameContext.AddGamePause(new Command()
                .AddAction(() =>
                {
                    _gameCycle.Value = GameCycle.Paused;
                    GameCycleEventBus.Publish(_gameCycle.Value, gameContext);
                })
                .AddAction(() =>
                {
                    Debug.Log("Cycle = Paused");
                }));
            
            //Cycle Game Over
            gameContext.AddGameOver(new Command()
                .AddAction(() =>
                {
                    _gameCycle.Value = GameCycle.GameOver;
                    GameCycleEventBus.Publish(_gameCycle.Value, gameContext);
                })
                .AddAction(() =>
                {
                    // Logs the result that was set before the command ran, for example Success
                    // from the zone event or FailedByTimer from TimerSystemBehaviour.
                    Debug.Log("Cycle = GameOver (" + _gameResult.Value + ")");
                }));
            
            
            //Add Context Behaviour
            gameContext.AddBehaviour(new GameCycleStartBehaviour(_targetDelta, _stableFramesRequired, _maxWaitStartTime));
            
            //Add Lifecycle
            gameContext.WhenEnable(() =>
            {
                // Paired with the disable callback so that the handler and the bus subscription
                // are added and removed together.
                _gameOverZoneEventBusListener.OnEvent += OnEvent;
                _gameOverZoneEventBusListener.Subscribe();
            });

            gameContext.WhenDisable(() =>
            {
                _gameOverZoneEventBusListener.OnEvent -= OnEvent;
                _gameOverZoneEventBusListener.Unsubscribe();
            });
        }
        
        private void OnEvent(GameOverZoneEventBus obj)
        {
            // The result is set before GameOver runs, so the command's log and any cycle listener
            // see Success.
            _gameResult.Value = GameResult.Success;
            GameContextAPI.GetGameOver(_gameContext).Invoke();
        }

        /// <summary>
        /// Switches Playing to Paused and Paused to Playing. In any other cycle it does nothing.
        /// </summary>
        private void TogglePause()
        {
            if (_gameCycle.Value == GameCycle.Playing)
            {
                GameContextAPI.GetGamePause(_gameContext).Invoke();
                return;
            }

            if (_gameCycle.Value == GameCycle.Paused)
            {
                GameContextAPI.GetGamePlay(_gameContext).Invoke();
            }
        }
    }
}
