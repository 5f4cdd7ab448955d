/*
 * Links the play room to a play session context. When the room's starting phase ends it copies the
 * players in the zone into the session's player set and starts the session. When the session
 * completes or is cancelled it requests the room's completion. Subscriptions exist only between
 * the entity's enable and disable.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace Game.LetsPlay
{
    public sealed class SessionForPlayRoomContextInstaller : PlayRoomSceneContextInstaller
    {
        [SerializeField] private PlaySessionSceneContext _sessionSceneContext;
        
        private IPlayRoomContext _entity;

        public override void Install(IPlayRoomContext entity)
        {
            _entity = entity;
            entity.WhenEnable(() =>
            {
                entity.GetStateStartingEndEvent().Subscribe(OnStateStartingEnd);
                _sessionSceneContext.GetPlaySessionCompleteCommand().Subscribe(OnPlaySessionComplete);
                _sessionSceneContext.GetPlaySessionCancelCommand().Subscribe(OnPlaySessionCancel);
                
            });
            entity.WhenDisable(() =>
            {
                entity.GetStateStartingEndEvent().Unsubscribe(OnStateStartingEnd);
                _sessionSceneContext.GetPlaySessionCompleteCommand().Unsubscribe(OnPlaySessionComplete);
                _sessionSceneContext.GetPlaySessionCancelCommand().Unsubscribe(OnPlaySessionCancel);
            });
        }
        
        private void OnPlaySessionComplete(IGameEntity player)
        {
            // The player passed with the completion is not used; completion and cancellation both
            // end the room the same way.
            _entity.GetPlayRoomCompleteRequest().Invoke();
        }

        private void OnPlaySessionCancel()
        {
            _entity.GetPlayRoomCompleteRequest().Invoke();
        }

        private void OnStateStartingEnd()
        {
            IReadOnlyList<IGameEntity> playersInZone = _entity.GetPlayersInZone();
            HashSet<IGameEntity> playersInSession = _sessionSceneContext.GetPlayersInSession();
            // The session set is cleared first so players from an earlier round are not carried
            // into this one; the set keeps one entry per entity.
            playersInSession.Clear();
            foreach (IGameEntity gameEntity in playersInZone)
            {
                playersInSession.Add(gameEntity);
            }
            _sessionSceneContext.GetPlaySessionStartCommand().Invoke();
        }
    }
}
