/*
 * Holds back the game start until frame timing is stable. On each tick, while nothing has started
 * and the cycle is still None, it adds the delta to a timer. It also counts consecutive frames
 * whose unscaled delta is at or under the target. Enough stable frames, or the timer reaching the
 * maximum wait, runs the start command and then the play command once. Init must run before Tick,
 * because Tick uses the commands and cycle that Init fetches.
 */
using Atomic.Elements;
using Atomic.Entities;

namespace Atomic.Game
{
    using UnityEngine;

    public class GameCycleStartBehaviour : IGameContextInit, IGameContextTick
    {
        private ICommand _gameStart;
        private readonly IValue<float> _targetDelta;
        private readonly IValue<int> _stableFramesRequired;
        private IReactiveVariable<GameCycle> _gameCycle;
        private readonly IValue<float> _maxWaitStartTime;

        private int _stableFrames;
        private float _timer;
        private ICommand _gamePlay;

        private bool _isStarted;

        public GameCycleStartBehaviour(
            IValue<float> targetDelta,
            IValue<int> stableFramesRequired,
            IValue<float> maxWaitStartTime)
        {
            _targetDelta = targetDelta;
            _stableFramesRequired = stableFramesRequired;
            _maxWaitStartTime = maxWaitStartTime;
        }
        
        public void Init(IGameContext entity)
        {
            _gameStart = GameContextAPI.GetGameStart(entity);
            _gamePlay = GameContextAPI.GetGamePlay(entity);
            _gameCycle = GameContextAPI.GetGameCycle(entity);
        }

        public void Tick(IGameContext entity, float deltaTime)
        {
            if (_isStarted) return;
            // If anything else has already moved the cycle, this behaviour stays idle.
            if(_gameCycle.Value != GameCycle.None) return;
            
            // The timer uses the tick's delta, while stability is judged on
            // Time.unscaledDeltaTime.
            _timer += deltaTime;

            // Выход по таймауту (чтобы игра не зависла)
            if (_timer >= _maxWaitStartTime.Value)
            {
                GamePlay();
                return;
            }

            // Проверка стабильности deltaTime
            if (Time.unscaledDeltaTime <= _targetDelta.Value)
            {
                // With a target of 0.03 and 30 required frames, 30 frames in a row at 0.016 s
                // start the game. A 0.05 s frame in between resets the count to zero.
                _stableFrames++;

                if (_stableFrames >= _stableFramesRequired.Value)
                {
                    GamePlay();
                }
            }
            else
            {
                _stableFrames = 0;
            }
        }

        private void GamePlay()
        {
            // Keeps the start and play commands from running twice.
            if (_isStarted)
            {
                return;
            }
            
            _isStarted = true;
            _gameStart.Invoke();
            _gamePlay.Invoke();
        }
    }
}
