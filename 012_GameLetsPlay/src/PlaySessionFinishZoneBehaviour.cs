/*
 * Completes the session when an eligible player enters the finish trigger. Init caches the shared
 * state, player set, completion condition and complete command, so it must run before Enable
 * subscribes the trigger handler; Disable removes the handler. An entry counts only while the
 * state is Playing, the collider belongs to a game entity with a human motor, that entity is in
 * the session, its optional runtime check passes, and the completion condition is true.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    [Serializable]
    public sealed class PlaySessionFinishZoneBehaviour : IPlaySessionContextInit, IPlaySessionContextEnable,
        IPlaySessionContextDisable
    {
        [SerializeField] private TaltaLorTriggerDispatcher _triggerDispatcher;
        private IReactiveVariable<PlaySessionState> _playSessionState;
        private IExpression<bool> _playSessionCompleteCondition;
        private HashSet<IGameEntity> _playersInSession;
        private ICommand<IGameEntity> _playSessionCompleteCommand;

        public void Init(IPlaySessionContext entity)
        {
            _playersInSession = entity.GetPlayersInSession();
            _playSessionCompleteCondition = entity.GetPlaySessionCompleteCondition();
            _playSessionCompleteCommand = entity.GetPlaySessionCompleteCommand();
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
            if (_playSessionState.Value is not PlaySessionState.Playing)
                return;

            if (!TryGetPlayer(other, out var player))
                return;

            if (!_playersInSession.Contains(player))
                return;

            // Entities without the runtime function pass this check; those with it must return
            // true.
            if (player.HasRuntimeEntityFunction() && !player.GetRuntimeEntityFunction().Invoke(player))
                return;

            // Rechecked on entry because the condition may have changed since the zone was shown.
            if (!_playSessionCompleteCondition.Invoke())
                return;

            _playSessionCompleteCommand.Invoke(player);
        }

        private bool TryGetPlayer(Collider other, out IGameEntity player)
        {
            if (!GameEntityUseCase.TryGameEntity(other, out player))
                return false;

            // A found entity without a human motor is not treated as a player.
            return player.HasHumanMotor();
        }
    }
}
