/*
 * Plays the ParticleSystem found on the configured source transform, either at once or after
 * playDelay seconds. A delayed play runs as a UniTask tied to a CancellationTokenSource, so Stop,
 * a new ResetAndPlay and OnDestroy all cancel a pending start.
 */
using System.Threading;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public sealed class TaltaLorParticleSystemSource : TaltaLorMonoBehaviour
    {
        public TaltaLorParticleSourceComposite Particle => _particle;

        public ParticleSystem ParticleSystem
        {
            get
            {
                // Unity's bool check treats a destroyed component as false, so a destroyed cached
                // system triggers a fresh GetComponent lookup.
                if (_particleSystem)
                {
                    return _particleSystem;
                }

                if (_particle == null || _particle.source == null)
                {
                    return null;
                }

                return _particleSystem = _particle.source.GetComponent<ParticleSystem>();
            }
        }

        [SerializeField]
        private TaltaLorParticleSourceComposite _particle;

        private ParticleSystem _particleSystem;
        private CancellationTokenSource _playCts;

        public void ResetAndPlay()
        {
            // A prefab-asset source is rejected before Stop, so any playback already running
            // continues untouched.
            if (_particle != null && !_particle.IsSceneObject)
            {
                Debug.LogError("Particle source must be a scene object, not a prefab asset.");
                return;
            }

            Stop();

            if (_particle == null)
            {
                return;
            }

            // A zero or negative delay plays immediately, including child systems.
            if (_particle.playDelay <= 0.0f)
            {
                ParticleSystem?.Play(true);
                return;
            }

            _playCts = new CancellationTokenSource();
            PlayDelayedAsync(_playCts.Token).Forget();
        }

        public void Stop()
        {
            CancelPlay();

            if (ParticleSystem)
            {
                // StopEmittingAndClear also removes live particles, including those of child
                // systems.
                ParticleSystem.Stop(
                    true,
                    ParticleSystemStopBehavior.StopEmittingAndClear
                );
            }
        }

        private async UniTaskVoid PlayDelayedAsync(CancellationToken cancellationToken)
        {
            try
            {
                await UniTask.Delay(
                    System.TimeSpan.FromSeconds(_particle.playDelay),
                    cancellationToken: cancellationToken
                );

                // Checked again after the delay in case cancellation landed without the delay
                // throwing.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                ParticleSystem?.Play(true);
            }
            catch (System.OperationCanceledException)
            {
                // Stop() 또는 오브젝트 파괴로 취소되면 조용히 종료
            }
        }

        /// <summary>
        /// Disposes and nulls the source, so a later call, including OnDestroy after Stop, does
        /// nothing.
        /// </summary>
        private void CancelPlay()
        {
            if (_playCts == null)
            {
                return;
            }

            _playCts.Cancel();
            _playCts.Dispose();
            _playCts = null;
        }

        private void OnDestroy()
        {
            CancelPlay();
        }
    }
}
