/*
 * Plays the assigned audio event at this object's position only when the toggle goes true,
 * including on enable while already true.
 */
using UnityEngine;
using Solbetor.Core;
using AudioEngine.Composite;

namespace Atomic.Ext
{
    public sealed class AudioToggleable : Toggleable
    {
        [SerializeField]
        private AudioEventComposite _audio;

        protected override void OnToggle(bool value)
        {
            if (value)
                _audio.Play(transform.position);
        }
    }
}
