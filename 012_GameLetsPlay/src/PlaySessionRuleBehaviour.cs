/*
 * Drives a rule runtime built from the config through the session state machine on each tick.
 * Whenever the config changes, the previous runtime is disposed and a new one created; Enable does
 * this once for the current value. Tick forwards to the runtime by state and then moves transient
 * states on: Starting and Respawn become Playing, Completed and Canceled return to Waiting, each
 * after one call.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace Game.LetsPlay
{
    public sealed class PlaySessionRuleBehaviour : IPlaySessionContextInit, IPlaySessionContextEnable,
        IPlaySessionContextDisable, IPlaySessionContextTick
    {
        // ---[ DEPENDENCIES ]---
        private IReactiveVariable<PlaySessionRuleConfig> _playSessionRuleConfig;
        private IReactiveVariable<PlaySessionState> _playSessionState;

        // ---[ RUNTIME ]---
        private IPlaySessionRule _playSessionRule;

        public void Init(IPlaySessionContext entity)
        {
            _playSessionState = entity.GetPlaySessionState();
            _playSessionRuleConfig = entity.GetPlaySessionRuleConfig();
        }

        public void Enable(IPlaySessionContext entity)
        {
            _playSessionRuleConfig.Subscribe(OnPlaySessionRuleConfig);
            OnPlaySessionRuleConfig(_playSessionRuleConfig.Value);
        }

        public void Disable(IPlaySessionContext entity)
        {
            _playSessionRuleConfig.Unsubscribe(OnPlaySessionRuleConfig);
        }

        private void OnPlaySessionRuleConfig(PlaySessionRuleConfig config)
        {
            _playSessionRule?.Dispose();
            // A null config leaves no runtime, which makes Tick do nothing.
            _playSessionRule = config?.CreateRuntime();
        }

        public void Tick(IPlaySessionContext entity, float deltaTime)
        {
            // Waiting is idle until the start command moves the state to Starting.
            if (_playSessionState.Value is PlaySessionState.Waiting)
                return;

            if (_playSessionRule == null)
                return;

            switch (_playSessionState.Value)
            {
                case PlaySessionState.Starting:
                    _playSessionRule.Starting(entity, deltaTime);
                    // Starting lasts exactly one tick: the rule's start step runs, then play
                    // begins.
                    _playSessionState.Value = PlaySessionState.Playing;
                    break;

                case PlaySessionState.Playing:
                    _playSessionRule.Playing(entity, deltaTime);
                    break;

                case PlaySessionState.Respawn:
                    // Respawn runs the regular Playing step once before returning to Playing.
                    _playSessionRule.Playing(entity, deltaTime);
                    _playSessionState.Value = PlaySessionState.Playing;
                    break;

                case PlaySessionState.Completed:
                    _playSessionRule.Completed(entity, deltaTime);
                    // Returning to Waiting lets the start command accept a new session.
                    _playSessionState.Value = PlaySessionState.Waiting;
                    break;

                case PlaySessionState.Canceled:
                    _playSessionRule.Canceled(entity, deltaTime);
                    _playSessionState.Value = PlaySessionState.Waiting;
                    break;
            }
        }
    }
}
