/*
 * Persistent singleton that plays menu music in response to game-flow and gameplay state events,
 * crossfading clips on one AudioSource with DOTween. AwakeOnce reads the flow, bootstrap and audio
 * singletons, routes the source to the WorldSfx mixer group and subscribes to three events;
 * OnDestroySafe unsubscribes them. Every play or stop request is recorded in _requestedClip, with
 * null meaning silence, so the pause handler can restore the intended music when play resumes.
 * While the application is paused, no fades run and requests only set up the source directly. All
 * tweens use unscaled time, so they keep running while Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using Solbetor.Audio;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public class YuGfMusic : TaltaLorSingletonDontDestroyOnLoad<YuGfMusic>
    {
        [SerializeField] private float _fadeDuration = 0.5f;
        [SerializeField] private AudioSource _audioSource;
        
        private Tween _fadeTween;
        private YuGfBootstrap _gameFlowBootstrap;
        private YuGfGameFlow _gameFlow;
        /// <summary>
        /// Copy of the last pause flag. While it is true, MusicPlay and MusicStop set the source
        /// directly instead of fading.
        /// </summary>
        private bool _applicationPaused;
        /// <summary>
        /// Set on pause when the source was playing, so that resume can UnPause it rather than
        /// restart it.
        /// </summary>
        private bool _resumeAfterPause;
        /// <summary>
        /// Set when pausing kills a fade partway through. The source may then hold either clip at
        /// partial volume, so resume reapplies _requestedClip instead of unpausing.
        /// </summary>
        private bool _fadeInterruptedByPause;
        /// <summary>
        /// Last clip asked for; it becomes null after MusicStop or a null clip.
        /// </summary>
        private AudioClip _requestedClip;

        protected override void AwakeOnce()
        {
            base.AwakeOnce();

            // These singletons are dereferenced right away, so they must exist when this object
            // first awakes.
            _gameFlow = TaltaLorSingletonBase<YuGfGameFlow>.Instance;
            _gameFlowBootstrap = TaltaLorSingletonBase<YuGfBootstrap>.Instance;
            _audioSource.outputAudioMixerGroup = TaltaLorSingletonBase<YuAuAudio>.Instance.GetMixerGroup(YuAuMixerType.WorldSfx);
            _audioSource.volume = 1;
            _gameFlow.OnGameFlow += InstanceOnGameFlow;
            _gameFlow.OnGamePlay += InstanceOnGamePlay;
            _gameFlow.OnPausedResumedChanged += OnPausedResumedChanged;
        }

        private void OnPausedResumedChanged(bool paused)
        {
            _applicationPaused = paused;

            if (paused)
            {
                _fadeInterruptedByPause = _fadeTween != null && _fadeTween.IsActive();
                
                _fadeTween?.Kill();
                _fadeTween = null;

                _resumeAfterPause = _audioSource.isPlaying;
                _audioSource.Pause();
                return;
            }

            // On resume, an interrupted fade is resolved first, then a plain unpause, then a
            // request made while paused.
            if (_fadeInterruptedByPause)
            {
                _fadeInterruptedByPause = false;

                if (_requestedClip != null)
                {
                    MusicPlay(_requestedClip);
                }
                else
                {
                    // A fade-out to silence was cut short and its OnComplete never ran, so the
                    // stop is finished here and full volume restored.
                    _audioSource.Stop();
                    _audioSource.volume = 1;
                    _resumeAfterPause = false;
                }

                return;
            }
            else if (_resumeAfterPause)
            {
                _audioSource.UnPause();
            }
            else if (_requestedClip != null)
            {
                MusicPlay(_requestedClip);
            }

            _resumeAfterPause = false;
        }

        protected override void OnDestroySafe()
        {
            _fadeTween?.Kill();
            
            // Unity's null check skips unsubscribing when the flow object is already destroyed.
            if (_gameFlow)
            {
                _gameFlow.OnGameFlow -= InstanceOnGameFlow;
                _gameFlow.OnGamePlay -= InstanceOnGamePlay;
                _gameFlow.OnPausedResumedChanged -= OnPausedResumedChanged;
            }

            base.OnDestroySafe();
        }

        /// <summary>
        /// Flow states not listed here leave the current music unchanged.
        /// </summary>
        private void InstanceOnGameFlow(YuGfGameFlowState oldValue, YuGfGameFlowState newValue)
        {
            switch (newValue)
            {
                case YuGfGameFlowState.MainMenu:
                    MusicPlay(_gameFlowBootstrap.Config.mainMenuClip);
                    break;
                case YuGfGameFlowState.Loading:
                    MusicPlay(_gameFlowBootstrap.Config.loadingClip);
                    break;
                case YuGfGameFlowState.Gameplay:
                    MusicStop();
                    break;
            }
        }

        private void InstanceOnGamePlay(YuGfGamePlayState oldValue, YuGfGamePlayState newValue)
        {
            if (newValue == YuGfGamePlayState.Pause)
            {
                MusicPlay(_gameFlowBootstrap.Config.pauseMenuClip);
            }
            else if (newValue == YuGfGamePlayState.Failed)
            {
                MusicPlay(_gameFlowBootstrap.Config.failMenuClip);
            }
            else if (newValue == YuGfGamePlayState.Completed)
            {
                MusicPlay(_gameFlowBootstrap.Config.completeMenuClip);
            }
            else if (newValue == YuGfGamePlayState.Playing)
            {
                MusicStop();
            }
        }

        private void MusicPlay(AudioClip clip)
        {
            _requestedClip = clip;

            if (clip == null)
            {
                MusicStop();
                return;
            }

            // While paused, the clip is only loaded into a stopped source at full volume; the
            // resume handler starts it through _requestedClip.
            if (_applicationPaused)
            {
                _fadeTween?.Kill();
                _fadeTween = null;

                _audioSource.Stop();
                _audioSource.clip = clip;
                _audioSource.volume = 1;

                _resumeAfterPause = false;
                _fadeInterruptedByPause = false;
                
                return;
            }

            // Same clip already playing with no fade running: skip, so repeated state events do not
            // restart the track. During a fade the source may still hold the clip being faded out.
            if (_audioSource.clip == clip && _audioSource.isPlaying && !_fadeTween.IsActive())
            {
                return;
            }
            
            _fadeTween?.Kill();

            // Fades the current audio out over _fadeDuration, swaps the clip and starts it silent,
            // then fades in over _fadeDuration, taking 1 s in total at the default 0.5.
            // SetUpdate(true) keeps it running on unscaled time.
            _fadeTween = DOTween.Sequence()
                .SetUpdate(true)

                .Append(_audioSource.DOFade(0f, _fadeDuration))
                .AppendCallback(() =>
                {
                    _audioSource.Stop();
                    _audioSource.clip = clip;
                    _audioSource.volume = 0f;
                    _audioSource.Play();
                })
                .Append(_audioSource.DOFade(1f, _fadeDuration));
        }

        /// <summary>
        /// Replays the clip already on the source. Because MusicPlay skips a clip that is already
        /// playing with no fade, this only acts when the source is stopped or a fade is running.
        /// </summary>
        public void MusicPlay()
        {
            if (_audioSource.clip == null)
            {
                return;
            }
            
            MusicPlay(_audioSource.clip);
        }

        public void MusicStop()
        {
            _requestedClip = null;

            if (_applicationPaused)
            {
                _fadeTween?.Kill();
                _fadeTween = null;

                _audioSource.Stop();
                _audioSource.volume = 1;

                _resumeAfterPause = false;
                _fadeInterruptedByPause = false;

                return;
            }
            
            // No audio is playing and no fade is running, so there is nothing to stop.
            if (_audioSource.isPlaying == false && _fadeTween.IsActive() == false)
            {
                return;
            }
            
            _fadeTween?.Kill();

            // Fades out on unscaled time, then stops the source and leaves it at full volume for
            // the next direct start or unpause.
            _fadeTween = _audioSource.DOFade(0f, _fadeDuration)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    _audioSource.Stop();
                    _audioSource.volume = 1;
                });
        }
    }
}
