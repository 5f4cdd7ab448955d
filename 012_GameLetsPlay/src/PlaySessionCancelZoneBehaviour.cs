/*
 * Cancels the play session when a player who belongs to it enters a trigger, but only while the
 * session is Playing. Init caches the cancel command, the player set and the state variable;
 * Enable and Disable add and remove the trigger handler, so Init must run before the first trigger
 * fires.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    [System.Serializable]
    public sealed class PlaySessionCancelZoneBehaviour :
        IPlaySessionContextInit,
        IPlaySessionContextEnable,
        IPlaySessionContextDisable
    {
        /// <summary>
        /// Assigned in the inspector; Enable and Disable use it directly, so it must be set.
        /// </summary>
        [SerializeField] private TaltaLorTriggerDispatcher _triggerDispatcher;
        
        private IReactiveVariable<PlaySessionState> _playSessionState;
        private HashSet<IGameEntity> _playersInSession;
        private ICommand _playSessionCancelCommand;
        
        public void Init(IPlaySessionContext entity)
        {
            _playSessionCancelCommand = entity.GetPlaySessionCancelCommand();
            _playersInSession = entity.GetPlayersInSession();
            _playSessionState = entity.GetPlaySessionState();
        }

        public void Enable(IPlaySessionContext entity)
        {
            _triggerDispatcher.OnEnter += OnTriggerEnter;
        }

        public void Disable(IPlaySessionContext entity)
        {
            _triggerDispatcher.OnEnter -= OnTriggerEnter;
        }
        
        private void OnTriggerEnter(Collider other)
        {
            // Checked first, so a session that is not Playing ignores triggers before any entity
            // lookup.
            if (_playSessionState.Value != PlaySessionState.Playing) return;
            
            if (!TryGetPlayer(other, out var gameEntity)) return;
            
            // A human-motor entity that is outside this session cannot cancel it.
            if (!_playersInSession.Contains(gameEntity)) return;
            
            _playSessionCancelCommand.Invoke();
        }
        
        private bool TryGetPlayer(Collider other, out IGameEntity player)
        {
            // Both parts must hold: the collider resolves to a game entity, and that entity has a
            // human motor.
            return GameEntityUseCase.TryGameEntity(other, out player)
                   && player.HasHumanMotor();
        }
    }
}
