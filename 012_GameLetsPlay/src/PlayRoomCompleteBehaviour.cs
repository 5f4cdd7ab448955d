/*
 * Ends a running play round. On each fixed tick it checks the room's completion request. Only
 * while the room is Playing does it empty the player list it shares with the other room
 * behaviours, ask the timer to reset and return the room to Waiting.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace Game.LetsPlay
{
    [Serializable]
    public sealed class PlayRoomCompleteBehaviour : IPlayRoomContextInit, IEntityInit<IPlayRoomContext>,
        IPlayRoomContextEnable, IPlayRoomContextDisable,IPlayRoomContextFixedTick
    {
        private readonly List<IGameEntity>      _playersInZone;
        
        private IRequest _playRoomCompleteRequest;
        
        private IRequest _resetTimerRequest;
        private IReactiveVariable<PlayRoomState> _playRoomState;

        public PlayRoomCompleteBehaviour(List<IGameEntity> playersInZone)
        {
            _playersInZone  = playersInZone;
        }

        public void Init(IPlayRoomContext entity)
        {
            _playRoomCompleteRequest = entity.GetPlayRoomCompleteRequest();
            _resetTimerRequest       = entity.GetTimerResetRequest();
            _playRoomState           = entity.GetPlayRoomState();
        }

        public void Enable(IPlayRoomContext entity)
        {
        }

        public void Disable(IPlayRoomContext entity)
        {
        }

        public void FixedTick(IPlayRoomContext entity, float deltaTime)
        {
            // The request is consumed even when Complete then does nothing, so a completion
            // request made outside the Playing state is dropped, not held until play starts.
            if(!_playRoomCompleteRequest.Consume())return;
            Complete();
        }

        private void Complete()
        {
            if (_playRoomState.Value != PlayRoomState.Playing)return;
            _playersInZone.Clear();
            _resetTimerRequest.Invoke();
            _playRoomState.Value = PlayRoomState.Waiting;
        }
    }
}
