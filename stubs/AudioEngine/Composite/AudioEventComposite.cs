// Replacement for AudioEngine.Composite.AudioEventComposite: an inspector-set audio event played once at a position.
using System;
using UnityEngine;

namespace AudioEngine.Composite
{
    [Serializable]
    public class AudioEventComposite
    {
        [SerializeField] private AudioEventKey _event = new();

        public void Play(Vector3 position)
        {
            if (AudioSystem.Instance)
                AudioSystem.Instance.PlayEventAt(_event, position);
        }

        /// <summary>Editor-only (OnValidate): nothing to rebuild here.</summary>
        public void ForceRebuild()
        {
        }
    }
}
