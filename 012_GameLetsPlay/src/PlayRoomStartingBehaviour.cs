/*
 * Places the players when the room enters its starting phase. On the starting-begin event it asks
 * the start points for one point per player in the shared list, moves each player there, then
 * raises the starting-end event.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Game.LetsPlay
{
    [Serializable]
    public sealed class PlayRoomStartingBehaviour : IPlayRoomContextInit,
    IPlayRoomContextEnable, IPlayRoomContextDisable
    {
        private readonly List<IGameEntity> _playersInZone;
        private readonly TaltaLorStartPoints _startPoints;
        
        private IEvent              _stateStartingBeginEvent;
        private IEvent              _stateStartingEndEvent;

        public PlayRoomStartingBehaviour(List<IGameEntity> playersInZone, TaltaLorStartPoints startPoints)
        {
            _playersInZone          = playersInZone;
            _startPoints            = startPoints;
        }

        public void Init(IPlayRoomContext entity)
        {
            _stateStartingBeginEvent = entity.GetStateStartingBeginEvent();
            _stateStartingEndEvent   = entity.GetStateStartingEndEvent();
            
        }
        public void Enable(IPlayRoomContext entity)
        {
            _stateStartingBeginEvent.Subscribe(OnStateStartingBegin);
        }
        public void Disable(IPlayRoomContext entity)
        {
            _stateStartingBeginEvent.Unsubscribe(OnStateStartingBegin);
        }

        private void OnStateStartingBegin()
        {
            int playersCount = _playersInZone.Count;
            // With no players nothing is placed and starting-end is not raised, so the room state
            // stays at Starting.
            if (playersCount == 0) return;
            // PlacePlayers indexes StartPoints by player index, so it relies on this call leaving
            // at least playersCount points.
            _startPoints.GeneratePoints(playersCount);
            PlacePlayers();
            _stateStartingEndEvent.Invoke();
        }
         private void PlacePlayers()
            {
                for (int i = 0; i < _playersInZone.Count; i++)
                {
                    IGameEntity gameEntity = _playersInZone[i];
                    Transform startPointTransform = _startPoints.StartPoints[i].transform;
                    // The start point is stored on the entity: the element is added the first time
                    // and its value is overwritten on later rounds, so each player keeps a
                    // reference to where this round began.
                    if (!gameEntity.HasTransformStartPoint())
                    {
                        gameEntity.AddTransformStartPoint(new ReactiveVariable<Transform>(startPointTransform));
                    }
                    else
                    {
                        gameEntity.GetTransformStartPoint().Value = startPointTransform;
                    }

                    // Entities without a human motor, or with a null motor, only get the stored
                    // start point and are not moved.
                    if (!gameEntity.HasHumanMotor())continue;
                    YuKiMotor yuKiMotor = gameEntity.GetHumanMotor().Motor;
                    if(yuKiMotor == null)continue;
                    yuKiMotor.SetTransformPositionAndRotation(startPointTransform.position, startPointTransform.rotation);
                }
            }
    }
}
