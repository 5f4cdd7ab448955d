/*
 * Plays the assigned composite audio event at this object's position each time it is clicked.
 */
using UnityEngine;
using Solbetor.Core;
using AudioEngine.Composite;

namespace Atomic.Ext
{
    public sealed class AudioClickable : Clickable
    {
        [SerializeField]
        private AudioEventComposite _audio;

        public override void Click()
        {
            _audio.Play(transform.position);
        }
    }
}
