/*
 * Wraps a required VisualEffect so that Play always restarts it from a fresh state, while Stop
 * only stops it.
 */
using UnityEngine;
using UnityEngine.VFX;

namespace Solbetor.Core
{
    [RequireComponent(typeof(VisualEffect))]
    public class TaltaLorVisualEffect : TaltaLorMonoBehaviour
    {
        VisualEffect _visualEffect;
        
        private void Awake()
        {
            _visualEffect = GetComponent<VisualEffect>();
        }

        public void Play()
        {
            // Stopping and reinitialising before Play clears the particles and state left from a
            // previous run.
            _visualEffect.Stop();
            _visualEffect.Reinit();
            _visualEffect.Play();
        }

        public void Stop()
        {
            _visualEffect.Stop();
        }
    }
}
