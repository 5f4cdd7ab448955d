/*
 * Builds the play room entity. It attaches the shared state, which starts as Waiting, the shared
 * player list, and the requests and events the behaviours use to talk to each other, then adds the
 * behaviours. The timer and join zone are configured in the inspector; the rest are created here.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    public sealed class PlayRoomContextInstaller : PlayRoomSceneContextInstaller
    {
        [SerializeField] private ReactiveVariable<PlayRoomState> _playRoomState = new ReactiveVariable<PlayRoomState>(PlayRoomState.Waiting);
        
        [SerializeField] private TaltaLorStartPoints _startPoints;
        [SerializeField] private PlayRoomTimerBehaviour _timer;
        [SerializeField] private PlayRoomJoinZoneBehaviour _joinZone;

        /// <summary>
        /// One list instance is handed to the entity and to three behaviours, so entries added by
        /// the players-in-zone behaviour are the ones the starting and complete behaviours read and
        /// clear.
        /// </summary>
        private readonly List<IGameEntity> _playersInZone = new List<IGameEntity>();

        public override void Install(IPlayRoomContext entity)
        {
            entity.AddPlayRoomState(_playRoomState);
            entity.AddPlayersInZone(_playersInZone);
            
            entity.AddPlayRoomCompleteRequest(new Request());
            
            entity.AddTimerStartRequest(new Request());
            entity.AddTimerStopRequest(new Request());
            entity.AddTimerResetRequest(new Request());
            entity.AddTimerCompleteEvent(new Event());

            entity.AddPlayerEnteredEvent(new Event<IGameEntity>());
            entity.AddPlayerExitedEvent(new Event<IGameEntity>());

            entity.AddStateStartingBeginEvent(new Event());
            entity.AddStateStartingEndEvent(new Event());
            
            // The elements above are added first because each behaviour fetches them by getter in
            // its Init.
            entity.AddBehaviour(_timer);
            entity.AddBehaviour(_joinZone);
            entity.AddBehaviour(new PlayRoomPlayersInZoneBehaviour(_playersInZone));
            entity.AddBehaviour(new PlayRoomStartingBehaviour(_playersInZone, _startPoints));
            entity.AddBehaviour(new PlayRoomStateBehaviour());
            entity.AddBehaviour(new PlayRoomCompleteBehaviour(_playersInZone));
        }
    }
}
