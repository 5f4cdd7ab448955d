/*
 * Click responses for scene objects: an abstract base with one Click method, and two sealed
 * variants that play an assigned audio event at the object's position or restart an assigned
 * particle source.
 */
#nullable enable
using UnityEngine;
using Solbetor.Core;

namespace AtomicEntities.GameEntity.Elements
{
    #region API & Base -------------------------------------------

    public abstract class Clickable : TaltaLorMonoBehaviour, IClickable
    {
        public abstract void Click();
    }

    #endregion

    #region Audio -------------------------------------------

    public sealed class AudioClickable : Clickable
    {
        [SerializeField]
        AudioEngine.Composite.AudioEventComposite _audio;

        public override void Click()
        {
            // The position is read at click time, not cached.
            _audio.Play(transform.position);
        }
    }

    #endregion

    #region Particle/VFX -------------------------------------------

    public sealed class ParticleClickable : Clickable
    {
        [SerializeField]
        TaltaLorParticleSystemSource _particle;

        public override void Click()
        {
            _particle.ResetAndPlay();
        }
    }

    #endregion
}
#nullable restore
