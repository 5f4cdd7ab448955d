/*
 * Turns trigger enter and exit callbacks into the room's player entered and exited events. Between
 * Enable and Disable it listens to the configured dispatcher. Each collider is kept only if it
 * resolves to a game entity that has a human motor, so other objects crossing the trigger raise
 * nothing.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    [Serializable]
    public sealed class PlayRoomJoinZoneBehaviour : IPlayRoomContextInit,
        IPlayRoomContextEnable, IPlayRoomContextDisable
    {
        [SerializeField] private TaltaLorTriggerDispatcher _triggerDispatcher;
        
        private IEvent<IGameEntity> _playerEnteredEvent;
        private IEvent<IGameEntity> _playerExitedEvent;
        
        public void Init(IPlayRoomContext entity)
        {
            _playerEnteredEvent = entity.GetPlayerEnteredEvent();
            _playerExitedEvent  = entity.GetPlayerExitedEvent();
        }

        public void Enable(IPlayRoomContext entity)
        {
            // Handlers are detached in Disable with the same method groups, so each Enable must be
            // paired with a Disable to avoid doubled events.
            _triggerDispatcher.OnEnter += OnEnter;
            _triggerDispatcher.OnExit  += OnExit;
        }

        public void Disable(IPlayRoomContext entity)
        {
            _triggerDispatcher.OnEnter -= OnEnter;
            _triggerDispatcher.OnExit  -= OnExit;
        }

        private void OnEnter(Collider other)
        {
            if (!TryGetPlayer(other, out IGameEntity gameEntity))return;
            _playerEnteredEvent.Invoke(gameEntity);
        }
        
        private void OnExit(Collider other)
        {
            if (!TryGetPlayer(other, out IGameEntity gameEntity))return;
            _playerExitedEvent?.Invoke(gameEntity);
        }
        
        private bool TryGetPlayer(Collider other, out IGameEntity player)
        {
            if (!other.TryGameEntity(out player))return false;
            if (!player.HasHumanMotor())return false;
            return true;
        }
    }
}
