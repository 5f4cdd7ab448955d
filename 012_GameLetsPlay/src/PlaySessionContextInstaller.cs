/*
 * Registers the session's core state in the context: a reactive state that starts as Waiting, the
 * set of players, the rule config, and three commands that move that state. Start acts only from
 * Waiting, while complete and cancel act only during Playing, so a repeated or late call changes
 * nothing. It also adds the rule behaviour and the two zone behaviours that read these values.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Game.LetsPlay
{
    public sealed class PlaySessionContextInstaller : PlaySessionSceneContextInstaller
    {
        // ---[ DECLARATIONS ]---
        [SerializeField] private ReactiveVariable<PlaySessionState> _playSessionState = new(PlaySessionState.Waiting);
        /// <summary>
        /// Shared by reference with the finish zone, which accepts only players contained in this
        /// set.
        /// </summary>
        private readonly HashSet<IGameEntity> _playersInSession = new();

        [Space(15)]
        [SerializeField] private ReactiveVariable<PlaySessionRuleConfig> _playSessionRuleConfig;

        [Space(15)]
        [SerializeField] private PlaySessionCancelZoneBehaviour _cancelZone;

        [SerializeField] private PlaySessionFinishZoneBehaviour _finishZone;


        public override void Install(IPlaySessionContext entity)
        {
            entity.AddPlaySessionState(_playSessionState);
            entity.AddPlayersInSession(_playersInSession);

            entity.AddPlaySessionRuleConfig(_playSessionRuleConfig);

            entity.AddPlaySessionStartCommand(
                new Command()
                    .AddAction(() =>
                    {
                        // A start request during a running or ending session is ignored; the rule
                        // behaviour later turns Starting into Playing.
                        if (_playSessionState.Value != PlaySessionState.Waiting)
                            return;

                        _playSessionState.Value = PlaySessionState.Starting;
                    }));

            entity.AddPlaySessionCompleteCommand(
                new Command<IGameEntity>()
                    .AddAction(target =>
                    {
                        if (_playSessionState.Value != PlaySessionState.Playing)
                            return;

                        _playSessionState.Value = PlaySessionState.Completed;
                    }));

            entity.AddPlaySessionCancelCommand(
                new Command()
                    .AddAction(() =>
                    {
                        // Cancel shares the Playing guard with complete, so once one ending is
                        // chosen the other cannot override it.
                        if (_playSessionState.Value != PlaySessionState.Playing)
                            return;

                        _playSessionState.Value = PlaySessionState.Canceled;
                    }));

            // The finish zone and the view installer both read this condition before completion is
            // allowed.
            entity.AddPlaySessionCompleteCondition(new AndExpression(4));

            entity.AddBehaviour(new PlaySessionRuleBehaviour());

            entity.AddBehaviour(_cancelZone);
            // The finish zone reads the players, condition, complete command and state in its
            // Init.
            entity.AddBehaviour(_finishZone);
        }
    }
}
