/*
 * Counts down from a configured whole number of seconds on fixed ticks and reports progress
 * through inspector events. Start, stop and reset arrive as room requests consumed at the top of
 * each fixed tick. While running it fires a per-second tick, extra events at 3, 2 and 1, and a
 * time update each tick; when time runs out it raises timer-complete.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using UnityEngine.Events;
using Solbetor.Core;

namespace Game.LetsPlay
{
    [Serializable]
    public sealed class PlayRoomTimerBehaviour : IPlayRoomContextInit, IPlayRoomContextFixedTick
    {
        [SerializeField] private int _duration = 5;

        [Header("Events")]
        [SerializeField] private UnityEvent _onTimerStarted;
        [SerializeField] private UnityEvent _onTimerStopped;
        [SerializeField] private UnityEvent<float> _onTimerTimeChanged;
        [SerializeField] private UnityEvent<string> _onTimerTimeTextChanged;
        
        [Header("Tick")]
        [SerializeField] private UnityEvent _onTimerSecondTick;
        [SerializeField] private UnityEvent _onTimerThreeTick;
        [SerializeField] private UnityEvent _onTimerTwoTick;
        [SerializeField] private UnityEvent _onTimerOneTick;

        private IRequest _startTimer;
        private IRequest _stopTimer;
        private IRequest _resetTimer;
        private IEvent _completeTimerEvent;
        
        private float _timeRemaining;
        private float _nextSecondTick;
        private bool _isRunning;
        
        public void Init(IPlayRoomContext entity)
        {
            _startTimer             = entity.GetTimerStartRequest();
            _stopTimer              = entity.GetTimerStopRequest();
            _resetTimer             = entity.GetTimerResetRequest();
            _completeTimerEvent     = entity.GetTimerCompleteEvent();

            _timeRemaining          = _duration;
            // The next second to announce begins at the full duration; Init reports 0 rather than
            // the duration until a start or reset reports otherwise.
            _nextSecondTick         = Mathf.Floor(_duration);

            NotifyTime(0f);
        }

        public void FixedTick(IPlayRoomContext entity, float deltaTime)
        {
            // Requests are handled in the order reset, start, stop, so a reset and start in the
            // same tick yield a fresh running timer, while a start and stop together leave it
            // stopped.
            if (_resetTimer.Consume())
            {
                ResetTimer();
            }
            
            if (_startTimer.Consume())
            {
                StartTimer();
            }

            if (_stopTimer.Consume())
            {
                StopTimer();
            }

            if (!_isRunning)return;

            _timeRemaining -= deltaTime;
            // A while loop lets a large deltaTime crossing several whole seconds fire each one.
            // With duration 5 the first running tick drops time below 5 and announces second 5;
            // later ticks announce 4 down to 1, and the loop ends once _nextSecondTick reaches 0.
            while (_nextSecondTick > 0f && _timeRemaining <= _nextSecondTick)
            {
                int currentSecond = Mathf.RoundToInt(_nextSecondTick);
                
                _onTimerSecondTick.Invoke();
                switch (currentSecond)
                {
                    case 3:
                        _onTimerThreeTick.Invoke();
                        break;
                    case 2:
                        _onTimerTwoTick.Invoke();
                        break;
                    case 1:
                        _onTimerOneTick.Invoke();
                        break;
                }
                _nextSecondTick -= 1f;
            }

            if (_timeRemaining > 0)
            {
                NotifyTime(_timeRemaining);
                return;
            }

            // The timer stops itself before raising completion, so a start request made by a
            // completion handler is honoured on the next tick.
            _timeRemaining = 0f;
            _isRunning = false;
            NotifyTime(_timeRemaining);
            _completeTimerEvent.Invoke();
            _onTimerStopped.Invoke();
        }
        
        private void StartTimer()
        {
            if (_isRunning)return;
            _timeRemaining  = _duration;
            _nextSecondTick = Mathf.Floor(_duration);
            _isRunning      = true;
            _onTimerStarted.Invoke();
            NotifyTime(_timeRemaining);
        }
        
        private void StopTimer()
        {
            if(!_isRunning)return;
            _isRunning = false;
            _timeRemaining = 0f;
            _onTimerStopped.Invoke();
            NotifyTime(_timeRemaining);
        }
        
        private void ResetTimer()
        {
            // Unlike StopTimer, reset acts even when idle and still fires the stopped event,
            // restoring the full duration and the first second to announce.
            _isRunning = false;
            _timeRemaining = _duration;
            _nextSecondTick = Mathf.Floor(_duration);
            _onTimerStopped.Invoke();
            NotifyTime(_timeRemaining);
        }
        
        private void NotifyTime(float timeRemaining)
        {
            _onTimerTimeChanged.Invoke(timeRemaining);
            _onTimerTimeTextChanged.Invoke(timeRemaining.ExtFormatTimeRemaining());
        }
    }
}
