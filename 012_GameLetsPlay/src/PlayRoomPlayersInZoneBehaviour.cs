/*
 * Keeps the shared player list in step with players entering and leaving the zone, and drives the
 * countdown from it. The first player to enter starts the timer; the last to leave stops and
 * resets it and puts the room back into Waiting. While the room is Starting or Playing the list is
 * frozen, so the roster used to place players and start the session cannot change.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Game.LetsPlay
{
    [Serializable]
    public sealed class PlayRoomPlayersInZoneBehaviour : IPlayRoomContextInit, IPlayRoomContextEnable, IPlayRoomContextDisable
    {
        private readonly List<IGameEntity> _playersInZone;

        private IReactiveVariable<PlayRoomState> _playRoomState;
        
        private IEvent<IGameEntity> _playerEnteredEvent;
        private IEvent<IGameEntity> _playerExitedEvent;

        private IRequest _startTimer;
        private IRequest _stopTimer;
        private IRequest _resetTimer;

        public PlayRoomPlayersInZoneBehaviour(List<IGameEntity> playersInZone)
        {
            _playersInZone  = playersInZone;
        }

        public void Init(IPlayRoomContext entity)
        {
            _playRoomState      = entity.GetPlayRoomState();
            
            _playerEnteredEvent = entity.GetPlayerEnteredEvent();
            _playerExitedEvent  = entity.GetPlayerExitedEvent();

            _startTimer         = entity.GetTimerStartRequest();
            _stopTimer          = entity.GetTimerStopRequest();
            _resetTimer         = entity.GetTimerResetRequest();
        }

        public void Enable(IPlayRoomContext entity)
        {
            _playerEnteredEvent.Subscribe(OnEntered);
            _playerExitedEvent.Subscribe(OnExited);
        }

        public void Disable(IPlayRoomContext entity)
        {
            _playerEnteredEvent.Unsubscribe(OnEntered);
            _playerExitedEvent.Unsubscribe(OnExited);
        }

        private void OnEntered(IGameEntity gameEntity)
        {
            PlayRoomState currentState = _playRoomState.Value;
            if (currentState == PlayRoomState.Starting) return;
            if (currentState == PlayRoomState.Playing)  return;
            if (_playersInZone.Contains(gameEntity)) return;
            // Count is read before Add so only the change from empty to one player starts the
            // timer; a second entrant finds Count 1 and starts nothing. Both Waiting and Joining
            // pass the checks above, so this works whichever entered-event handler runs first.
            bool hasStarted = _playersInZone.Count == 0;
            _playersInZone.Add(gameEntity);
            if(hasStarted) _startTimer.Invoke();
        }

        private void OnExited(IGameEntity gameEntity)
        {
            PlayRoomState currentState = _playRoomState.Value;
            if (currentState == PlayRoomState.Starting) return;
            if (currentState == PlayRoomState.Playing)return;
            // Remove returns false for an entity not in the list, such as one that entered during
            // Starting or Playing, so its exit changes nothing.
            if (!_playersInZone.Remove(gameEntity)) return;
            if(_playersInZone.Count > 0)return;
            _stopTimer.Invoke();
            _resetTimer.Invoke();
            _playRoomState.Value = PlayRoomState.Waiting;
        }
    }
}
