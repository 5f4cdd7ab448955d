/*
 * Binds the session's UI. It registers view actions that fill the in-game, cancel and complete
 * canvases, and toggles the cancel and finish zone objects from the shared session state. On
 * enable it subscribes to state changes and applies the current value at once; on disable it
 * unsubscribes. Each fixed tick during Playing checks the completion condition and, once it holds,
 * swaps the cancel zone for the finish zone. Result screens hide themselves and reset their labels
 * after a configurable delay.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Solbetor.Core;

namespace Game.LetsPlay
{
    public sealed class PlaySessionContextViewInstaller : PlaySessionSceneContextInstaller
    {
        // ---[ DECLARATIONS ]---
        [SerializeField] private GameObject _cancelZone;
        [SerializeField] private GameObject _finishZone;

        [Space(15)]
        [SerializeField] private PlaySessionInGameView _inGameCanvas;

        [SerializeField] private float _cancelShowTime = 2;

        [Space(15)]
        [SerializeField] private PlaySessionCancelView _cancelCanvas;

        [SerializeField] private float _completeShowTime = 2;

        [Space(15)]
        [SerializeField] private PlaySessionCompleteView _completeCanvas;

        [Space(15)]
        [SerializeField] private UnityEvent _onStartingEvent;

        [SerializeField] private UnityEvent _onRespawnEvent;
        [SerializeField] private UnityEvent _onCancelEvent;
        [SerializeField] private UnityEvent _onCompleteEvent;

        // ---[ DEPENDENCIES ]---
        private IReactiveVariable<PlaySessionState> _playSessionState;

        private IExpression<bool> _playSessionCompleteCondition;


        public override void Install(IPlaySessionContext entity)
        {
            entity.AddPlaySessionCancelViewAction(new InlineAction<FloorIsLavaResult>(res =>
            {
                _cancelCanvas.rootView.ExtShow();
                // Shows collected out of total, for example 3 and 10 give "3 / 10".
                _cancelCanvas.scoreText.text = $"{res.CollectItems} / {res.CollectItemsTotal}";

                // After _cancelShowTime seconds (2 by default) the canvas hides and the label
                // resets, so a later session does not briefly show the old score.
                this.ExtCoroutineActionDelay(() =>
                {
                    _cancelCanvas.rootView.ExtHide();
                    _cancelCanvas.scoreText.text = "0 / 0";
                }, _cancelShowTime);
            }));

            entity.AddPlaySessionCompleteViewAction(new InlineAction<FloorIsLavaResult>(res =>
            {
                _completeCanvas.rootView.ExtShow();
                _completeCanvas.timeText.text = res.Time.ExtFormatTimeElapsed();
                _completeCanvas.lavaHitsText.text = res.LavaHits.ToString();
                _completeCanvas.collectedText.text = $"{res.CollectItems} / {res.CollectItemsTotal}";

                // Same delayed hide-and-reset as the cancel screen, using _completeShowTime and
                // clearing all three labels.
                this.ExtCoroutineActionDelay(() =>
                {
                    _completeCanvas.rootView.ExtHide();
                    _completeCanvas.timeText.text = "00:00";
                    _completeCanvas.lavaHitsText.text = "0";
                    _completeCanvas.collectedText.text = $"0 / 0";
                }, _completeShowTime);
            }));

            entity.AddPlaySessionUpdateScoreViewAction(new InlineAction<int, int>((t, c) =>
            {
                // Writes the two values as "t / c"; 4 and 12 give "4 / 12".
                _inGameCanvas.scoreText.text = $"{t} / {c}";
            }));

            entity.AddPlaySessionUpdateTitleTaskViewAction(new InlineAction<string, string>((title, task) =>
            {
                _inGameCanvas.titleText.text = title;
                _inGameCanvas.taskText.text = task;
            }));

            entity.AddPlaySessionUpdateTimerViewAction(new InlineAction<string>((timer) =>
            {
                _inGameCanvas.timerText.text = timer;
            }));

            // Cached once so the enable, fixed-tick and disable callbacks share one reference.
            _playSessionState = entity.GetPlaySessionState();
            _playSessionCompleteCondition = entity.GetPlaySessionCompleteCondition();

            entity.WhenEnable(() =>
            {
                _playSessionState.Subscribe(OnPlaySessionStateChanged);
                // Applied immediately so the zones and canvases match the state already held when
                // the context is enabled.
                OnPlaySessionStateChanged(_playSessionState.Value);
            });

            entity.WhenFixedTick(_ =>
            {
                if (_playSessionState.Value is not PlaySessionState.Playing)
                    return;

                // Once the finish zone is showing, the condition is not evaluated again on later
                // ticks.
                if (_finishZone.activeSelf)
                    return;

                if (!_playSessionCompleteCondition.Invoke())
                    return;

                // This swap holds only while Playing lasts; the next state change turns both zones
                // off again.
                _finishZone.SetActive(true);
                _cancelZone.SetActive(false);
            });

            entity.WhenDisable(() =>
            {
                _playSessionState.Unsubscribe(OnPlaySessionStateChanged);
            });
        }

        private void OnPlaySessionStateChanged(PlaySessionState state)
        {
            // Both zones are reset first, so every state except Playing leaves them hidden, and
            // Waiting, having no case, changes nothing else.
            _cancelZone.SetActive(false);
            _finishZone.SetActive(false);

            switch (state)
            {
                case PlaySessionState.Starting:
                    _inGameCanvas.rootView.SetActive(true);
                    _onStartingEvent?.Invoke();
                    break;

                // The finish zone appears later, from the fixed-tick check, once the completion
                // condition holds.
                case PlaySessionState.Playing:
                    _cancelZone.SetActive(true);
                    break;

                // The zones stay off here; when the rule behaviour moves Respawn back to Playing,
                // the cancel zone is re-enabled.
                case PlaySessionState.Respawn:
                    _onRespawnEvent?.Invoke();
                    break;

                case PlaySessionState.Completed:
                    _inGameCanvas.rootView.SetActive(false);
                    _onCompleteEvent?.Invoke();
                    break;

                case PlaySessionState.Canceled:
                    _inGameCanvas.rootView.SetActive(false);
                    _onCancelEvent?.Invoke();
                    break;
            }
        }
    }
}
