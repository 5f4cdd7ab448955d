// Stand-in for UnityEngine.AudioSource: settings held as values; a clip plays for its length in audio time.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is ever heard: playback is only a position tracked against AudioClock time, unlike
    /// Unity, which sends the clip to the audio output.
    /// </summary>
    public sealed class AudioSource : AudioBehaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private AudioMixerGroup _outputAudioMixerGroup;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private float _pitch = 1f;
        [SerializeField] private bool _loop;
        [SerializeField] private bool _playOnAwake = true;

        private bool _wasActive;
        private bool _playing;
        private bool _paused;
        private float _pausedAt;
        private float _pausedTotal;
        private float _refClock;
        private float _positionAtRef;
        private float _pendingTime;
        private readonly List<float> _oneShotEnds = new();

        private AudioSource() => AudioClock.Register(this);

        public AudioClip clip
        {
            get => _clip;
            set
            {
                Refresh();
                // A new clip ends what the source was playing.
                if (value != _clip) _playing = false;
                _clip = value;
            }
        }

        public AudioMixerGroup outputAudioMixerGroup
        {
            get => _outputAudioMixerGroup;
            set
            {
                Refresh();
                // The group is only stored, and no audio passes through it, whereas Unity routes
                // the source's output through the group and its mixer.
                _outputAudioMixerGroup = value;
            }
        }

        public float volume
        {
            get => _volume;
            set
            {
                Refresh();
                _volume = Mathf.Clamp01(value);
            }
        }

        public bool loop
        {
            get => _loop;
            set
            {
                Refresh();
                var position = Position;
                _loop = value;
                Rebase(position);
            }
        }

        /// <summary>True while the clip or a one-shot plays: from Play until the clip has run its length, or until Stop/Pause.</summary>
        public bool isPlaying
        {
            get
            {
                Refresh();
                if (_paused) return false;
                return _playing || _oneShotEnds.Count > 0;
            }
        }

        public void Play()
        {
            Refresh();
            if (!CanPlay()) return;
            StartClip(0f);
        }

        public void Stop()
        {
            Refresh();
            StopAll();
        }

        public void Pause()
        {
            Refresh();
            if (_paused) return;
            _pausedAt = AudioClock.Now;
            _paused = true;
        }

        public void UnPause()
        {
            Refresh();
            Resume();
        }

        /// <summary>The source's own clock: audio time less the time it spent paused.</summary>
        private float LocalClock => (_paused ? _pausedAt : AudioClock.Now) - _pausedTotal;

        private float Position => _playing ? _positionAtRef + Mathf.Max(0f, LocalClock - _refClock) * Mathf.Abs(_pitch) : 0f;

        private bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        private void Resume()
        {
            if (!_paused) return;
            _pausedTotal += AudioClock.Now - _pausedAt;
            _paused = false;
        }

        private void StartClip(float delay)
        {
            Resume();
            _playing = _clip != null;
            _refClock = LocalClock + delay;
            _positionAtRef = _pendingTime;
            _pendingTime = 0f;
        }

        private void Rebase(float position)
        {
            if (!_playing) return;
            _refClock = Mathf.Max(_refClock, LocalClock);
            _positionAtRef = position;
        }

        private void StopAll()
        {
            _playing = false;
            _paused = false;
            _pausedTotal = 0f;
            _oneShotEnds.Clear();
        }

        /// <summary>
        /// Follows activation (playOnAwake plays when the source becomes active, deactivation stops it) and ends
        /// what has run its length.
        /// </summary>
        internal void Refresh()
        {
            if (gameObject is null) return;
            var active = isActiveAndEnabled;
            if (active && !_wasActive)
            {
                _wasActive = true;
                if (_playOnAwake && _clip != null) StartClip(0f);
            }
            else if (!active && _wasActive)
            {
                _wasActive = false;
                StopAll();
            }

            if (_paused) return;
            var now = LocalClock;
            if (_playing && !_loop && (_clip == null || Position >= _clip.length))
                _playing = false;
            _oneShotEnds.RemoveAll(end => end <= now);
        }
    }
}
