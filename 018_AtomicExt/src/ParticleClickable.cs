/*
 * Each click asks the assigned particle source to reset and play its effect again.
 */
using UnityEngine;
using Solbetor.Core;
using AudioEngine.Composite;

namespace Atomic.Ext
{
    public sealed class ParticleClickable : Clickable
    {
        [SerializeField]
        private TaltaLorParticleSystemSource _particle;

        public override void Click()
        {
            _particle.ResetAndPlay();
        }
    }
}
