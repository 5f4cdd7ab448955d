/*
 * Advances the room through Waiting, Joining, Starting and Playing. A player entering moves
 * Waiting to Joining. Timer completion moves Joining to Starting and raises starting-begin, and
 * starting-end moves Starting to Playing. Each handler ignores its trigger in any other state, so
 * repeated or late events cannot skip a step.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using Solbetor.Core;

namespace Game.LetsPlay
{
    [Serializable]
    public sealed class PlayRoomStateBehaviour : IPlayRoomContextInit,
        IPlayRoomContextEnable, IPlayRoomContextDisable
    {
        private IReactiveVariable<PlayRoomState> _playRoomState;
        private IEvent<IGameEntity> _playerEnteredEvent;
        private IEvent _timerCompleteEvent;
        private IEvent _stateStartingBeginEvent;
        private IEvent _stateStartingEndEvent;
        
        public void Init(IPlayRoomContext entity)
        {
            _playRoomState              = entity.GetPlayRoomState();
            _playerEnteredEvent         = entity.GetPlayerEnteredEvent();
            _timerCompleteEvent         = entity.GetTimerCompleteEvent();
            _stateStartingBeginEvent    = entity.GetStateStartingBeginEvent();
            _stateStartingEndEvent      = entity.GetStateStartingEndEvent();
        }
        public void Enable(IPlayRoomContext entity)
        {
            _playerEnteredEvent.Subscribe(OnPlayerEntered);
            _timerCompleteEvent.Subscribe(OnTimerCompleted);
            _stateStartingEndEvent.Subscribe(OnStartingCompleted);
        }
        public void Disable(IPlayRoomContext entity)
        {
            _playerEnteredEvent.Unsubscribe(OnPlayerEntered);
            _timerCompleteEvent.Unsubscribe(OnTimerCompleted);
            _stateStartingEndEvent.Unsubscribe(OnStartingCompleted);
        }

        private void OnPlayerEntered(IGameEntity player)
        {
            if(_playRoomState.Value != PlayRoomState.Waiting)return;
            _playRoomState.Value = PlayRoomState.Joining;
        }
        
        private void OnTimerCompleted()
        {
            if(_playRoomState.Value != PlayRoomState.Joining)return;
            // The state is set to Starting before starting-begin is raised because the starting
            // behaviour can raise starting-end from within that call. OnStartingCompleted checks
            // for Starting, so with these lines reversed the room would stay in Starting.
            _playRoomState.Value = PlayRoomState.Starting;
            _stateStartingBeginEvent.Invoke();
        }

        private void OnStartingCompleted()
        {
            if(_playRoomState.Value != PlayRoomState.Starting)return;
            _playRoomState.Value = PlayRoomState.Playing;
        }
    }
}
