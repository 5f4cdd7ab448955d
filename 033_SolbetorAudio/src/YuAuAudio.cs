using System.Collections.Generic;
using Solbetor.Core;
using UnityEngine;
using UnityEngine.Audio;

namespace Solbetor.Audio
{
    /// <summary>
    /// Mixer groups, one audio source per channel and channel volumes (0..1) kept in PlayerPrefs. Every call works
    /// before this object's own Awake, since other singletons ask it from theirs.
    /// </summary>
    public sealed class YuAuAudio : TaltaLorSingletonDontDestroyOnLoad<YuAuAudio>
    {
        [SerializeField] private AudioMixer _audioMixer;
        [SerializeField] private AudioMixerGroup _masterGroup;
        [SerializeField] private AudioMixerGroup _effectGroup;
        [SerializeField] private AudioMixerGroup _voiceGroup;
        [SerializeField] private AudioMixerGroup _worldSfxGroup;

        private readonly Dictionary<YuAuMixerType, AudioSource> _sources = new Dictionary<YuAuMixerType, AudioSource>();

        protected override void AwakeOnce()
        {
            base.AwakeOnce();

            // Saved volumes reach the mixer at start.
            foreach (YuAuMixerType mixerType in TaltaLorEnumCycle<YuAuMixerType>.Values)
            {
                ApplyVolume(mixerType, PlayerPrefs.GetFloat(PrefsKey(mixerType), 1f));
            }
        }

        public AudioMixerGroup GetMixerGroup(YuAuMixerType mixerType)
        {
            return mixerType switch
            {
                YuAuMixerType.Effect => _effectGroup,
                YuAuMixerType.Voice => _voiceGroup,
                YuAuMixerType.WorldSfx => _worldSfxGroup,
                _ => _masterGroup,
            };
        }

        /// <summary>
        /// The channel's own source on a child object, made on first use and routed to its group.
        /// </summary>
        public AudioSource GetAudioSource(YuAuMixerType mixerType)
        {
            if (_sources.TryGetValue(mixerType, out AudioSource source) && source)
            {
                return source;
            }

            source = TaltaLorGoHelper.CreateGo<AudioSource>(transform, mixerType + "AudioSource", false);
            source.outputAudioMixerGroup = GetMixerGroup(mixerType);
            _sources[mixerType] = source;
            return source;
        }

        /// <summary>
        /// The mixer's level in 0..1; the saved value while the mixer has none yet.
        /// </summary>
        public float GetVolume(YuAuMixerType mixerType)
        {
            if (_audioMixer != null && _audioMixer.GetFloat(ExposedName(mixerType), out float db))
            {
                return TaltaLorAudioHelper.AudioDecibelToNormalized(db, -80, 0);
            }

            return PlayerPrefs.GetFloat(PrefsKey(mixerType), 1f);
        }

        public void SetVolume(YuAuMixerType mixerType, float volume)
        {
            volume = Mathf.Clamp01(volume);
            PlayerPrefs.SetFloat(PrefsKey(mixerType), volume);
            ApplyVolume(mixerType, volume);
        }

        private void ApplyVolume(YuAuMixerType mixerType, float volume)
        {
            if (_audioMixer != null)
            {
                _audioMixer.SetFloat(ExposedName(mixerType), TaltaLorAudioHelper.NormalizedToAudioDecibel(volume, -80, 0));
            }
        }

        private static string ExposedName(YuAuMixerType mixerType) => mixerType + "Volume";

        private static string PrefsKey(YuAuMixerType mixerType) => "Audio." + mixerType + "Volume";
    }
}
