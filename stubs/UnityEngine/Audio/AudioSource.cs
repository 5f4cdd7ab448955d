// Stand-in for UnityEngine.AudioSource: settings held as values; a clip plays for its length in audio time.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : AudioBehaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private AudioMixerGroup _outputAudioMixerGroup;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private float _pitch = 1f;
        [SerializeField] private bool _loop;
        [SerializeField] private bool _mute;
        [SerializeField] private float _spatialBlend;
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

        public float pitch
        {
            get => _pitch;
            set
            {
                Refresh();
                var position = Position;
                _pitch = Mathf.Clamp(value, -3f, 3f);
                Rebase(position);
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

        public bool mute
        {
            get => _mute;
            set
            {
                Refresh();
                _mute = value;
            }
        }

        public float spatialBlend
        {
            get => _spatialBlend;
            set
            {
                Refresh();
                _spatialBlend = Mathf.Clamp01(value);
            }
        }

        public bool playOnAwake
        {
            get => _playOnAwake;
            set
            {
                Refresh();
                _playOnAwake = value;
            }
        }

        /// <summary>Playback position in seconds within the clip.</summary>
        public float time
        {
            get
            {
                Refresh();
                if (!_playing) return _pendingTime;
                var position = Position;
                if (_clip == null || _clip.length <= 0f) return 0f;
                return _loop ? Mathf.Repeat(position, _clip.length) : Mathf.Min(position, _clip.length);
            }
            set
            {
                Refresh();
                var position = Mathf.Max(0f, value);
                if (_playing) Rebase(position);
                else _pendingTime = position;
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

        public void PlayDelayed(float delay)
        {
            Refresh();
            if (!CanPlay()) return;
            StartClip(Mathf.Max(0f, delay));
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Refresh();
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }

            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }

            var rate = Mathf.Abs(_pitch);
            _oneShotEnds.Add(rate > 0f ? LocalClock + clip.length / rate : float.PositiveInfinity);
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
