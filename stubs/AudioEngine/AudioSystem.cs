// Replacement for AudioEngine.AudioSystem: plays the clips of loaded banks' events through AudioSources at their callers.
using System.Collections.Generic;
using UnityEngine;

namespace AudioEngine
{
    public class AudioSystem : MonoBehaviour
    {
        private static AudioSystem _instance;
        private readonly Dictionary<string, AudioClip> _clips = new();
        private readonly Dictionary<string, float> _lastPlayed = new();

        /// <summary>The scene's audio system, found on first use, so it answers in other components' Awake too.</summary>
        public static AudioSystem Instance => _instance ? _instance : _instance = FindAnyObjectByType<AudioSystem>(FindObjectsInactive.Include);

        public void Initialize()
        {
            _instance = this;
            _clips.Clear();
            _lastPlayed.Clear();
        }

        public void LoadBanks(AudioBank[] banks)
        {
            foreach (var bank in banks)
            {
                foreach (var audioEvent in bank.Events)
                {
                    _clips[bank.name + "." + audioEvent.name] = audioEvent.clip;
                }
            }
        }

        /// <summary>
        /// Plays the event's clip from an AudioSource that follows source; the same event sounds at most once per
        /// maxFrequency seconds.
        /// </summary>
        public void PlayEvent(AudioEventKey key, Transform source, float maxFrequency = 0.1f)
        {
            if (!TryGetClip(key.Name, out var clip))
            {
                return;
            }

            var now = Time.unscaledTime;
            if (_lastPlayed.TryGetValue(key.Name, out var last) && now - last < maxFrequency)
            {
                return;
            }

            _lastPlayed[key.Name] = now;
            var emitter = source.Find(key.Name);
            if (!emitter)
            {
                emitter = new GameObject(key.Name, typeof(AudioSource)).transform;
                emitter.SetParent(source, false);
            }

            var audioSource = emitter.GetComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.Play();
        }

        /// <summary>Plays the event's clip once from a new AudioSource at position, removed when the clip ends.</summary>
        public void PlayEventAt(AudioEventKey key, Vector3 position)
        {
            if (!TryGetClip(key.Name, out var clip))
            {
                return;
            }

            var audioSource = NewEmitter(key.Name, clip);
            audioSource.transform.position = position;
            audioSource.Play();
            Destroy(audioSource.gameObject, clip ? clip.length : 0f);
        }

        /// <summary>An event its caller plays and stops itself, through an AudioSource under this system; an unknown one stays silent.</summary>
        public AudioEventHandle CreateEvent(string eventName)
        {
            TryGetClip(eventName, out var clip);
            return new AudioEventHandle(NewEmitter(eventName, clip));
        }

        /// <summary>The event's clip from a loaded bank; an unknown event is warned about and gives null.</summary>
        private bool TryGetClip(string eventName, out AudioClip clip)
        {
            if (_clips.TryGetValue(eventName, out clip))
            {
                return true;
            }

            Debug.LogWarning($"Audio event '{eventName}' is not in a loaded bank.");
            return false;
        }

        /// <summary>A new AudioSource on its own GameObject under this system, holding clip.</summary>
        private AudioSource NewEmitter(string eventName, AudioClip clip)
        {
            var emitter = new GameObject(eventName, typeof(AudioSource));
            emitter.transform.SetParent(transform, false);
            var audioSource = emitter.GetComponent<AudioSource>();
            audioSource.clip = clip;
            return audioSource;
        }
    }
}
