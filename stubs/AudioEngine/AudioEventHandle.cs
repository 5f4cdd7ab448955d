// Replacement for AudioEngine.AudioEventHandle: one created event, played and stopped by its owner; a default one does nothing.
using UnityEngine;

namespace AudioEngine
{
    public readonly struct AudioEventHandle
    {
        private readonly AudioSource _source;

        internal AudioEventHandle(AudioSource source)
        {
            _source = source;
        }

        public bool IsPlaying => _source && _source.isPlaying;

        public void Play()
        {
            if (_source)
                _source.Play();
        }

        public void Stop()
        {
            if (_source)
                _source.Stop();
        }

        /// <summary>Stops the event and destroys its AudioSource.</summary>
        public void Dispose()
        {
            if (!_source)
                return;
            _source.Stop();
            Object.Destroy(_source.gameObject);
        }
    }
}
