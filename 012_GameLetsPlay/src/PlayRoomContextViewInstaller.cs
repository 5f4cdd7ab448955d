/*
 * Drives the join zone's visibility from the room state: it subscribes while the entity is enabled
 * and shows or hides the zone object on each state change.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    public sealed class PlayRoomContextViewInstaller : PlayRoomSceneContextInstaller
    {
        [SerializeField] private float _delayShowJoinZone = 2f;
        [SerializeField] private GameObject _joinZone;
        private IReactiveVariable<PlayRoomState> _playRoomState;
        
        public override void Install(IPlayRoomContext entity)
        {
            _playRoomState = entity.GetPlayRoomState();
            
            entity.WhenEnable(() =>
            {
                _playRoomState.Subscribe(OnPlayRoomStateChanged);
                // Called once directly so the zone reflects the state already set before enabling,
                // and not only later changes.
                OnPlayRoomStateChanged(_playRoomState.Value);
                
            });
            
            entity.WhenDisable(() =>
            {
                _playRoomState.Unsubscribe(OnPlayRoomStateChanged);
            });
        }
        
        private void OnPlayRoomStateChanged(PlayRoomState state)
        {
            if (state == PlayRoomState.Waiting)
            {
                // Returning to Waiting shows the zone again only after the delay, 2 seconds by
                // default, while Joining shows it at once.
                this.ExtCoroutineActionDelay(ShowJoinZone, _delayShowJoinZone);
                
            }
            if(state == PlayRoomState.Joining)_joinZone.SetActive(true);
            if (state == PlayRoomState.Starting) _joinZone.SetActive(false);
            if (state == PlayRoomState.Playing) _joinZone.SetActive(false);
        }

        private void ShowJoinZone()
        {
            _joinZone.SetActive(true);
        }
    }
}
