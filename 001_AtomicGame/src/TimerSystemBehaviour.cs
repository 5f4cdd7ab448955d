/*
 * Counts the game timer down while the cycle is Playing and ends the game when the timer runs out.
 * Init fetches the cycle, timer, game-over command and result from the context. When the timer
 * reaches zero, it sets the result to FailedByTimer and invokes game over. Later ticks stop at the
 * zero check, so game over fires once per countdown.
 */
using Atomic.Elements;
using Atomic.Entities;

namespace Atomic.Game
{
    public class TimerSystemBehaviour : IGameContextInit, IGameContextTick
    {
        private IReactiveVariable<float> _gameTimer;
        private ICommand _gameOver;
        private IReactiveVariable<GameCycle> _gameCycle;
        private IReactiveVariable<GameResult> _gameResult;
    
        public void Init(IGameContext entity)
        {
            _gameCycle = GameContextAPI.GetGameCycle(entity);
            _gameTimer = GameContextAPI.GetGameTimer(entity);
            _gameOver = GameContextAPI.GetGameOver(entity);
            _gameResult = GameContextAPI.GetGameResult(entity);
        }

        public void Tick(IGameContext entity, float deltaTime)
        {
            if (_gameCycle.Value != GameCycle.Playing) return;
            if (_gameTimer.Value <= 0f) return;

            _gameTimer.Value -= deltaTime;

            if (_gameTimer.Value <= 0f)
            {
                _gameResult.Value = GameResult.FailedByTimer;
                _gameOver.Invoke();
            }
        }
    }
}
