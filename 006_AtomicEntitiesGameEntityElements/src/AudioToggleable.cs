/*
 * Plays its audio at this position when the toggle turns on and stays silent when it turns off;
 * enabling while already on also plays it.
 */
using UnityEngine;
using AudioEngine.Composite;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class AudioToggleable : Toggleable
    {
        [SerializeField] private AudioEventComposite _audio;

        protected override void OnToggle(bool value)
        {
            if (value) _audio.Play(transform.position);
        }
    }
}
