/*
 * Builds a sound test panel. On Awake it stops the game music, then for every mixer type sets that
 * mixer's audio source to loop a debug clip from the bootstrap config and adds a volume slider
 * plus a test toggle. Slider changes update the value text and the mixer volume. Toggles start or
 * stop that mixer's clip, and the Master toggle drives all the other toggles. Rows are kept in a
 * dictionary keyed by mixer type so the handlers can find them. OnDestroy restarts the music,
 * resets the sources and removes the listeners.
 */
using System.Collections.Generic;
using Solbetor.Core;
using Solbetor.Audio;
using UnityEngine;

namespace Solbetor.GameFlow
{
    public sealed class YuGfSoundsPanel : TaltaLorMonoBehaviour
    {
        [SerializeField] YuGfPanelMenu _panelMenu;
        [SerializeField] YuGfSliderWithVolume _sliderWithVolumePrefab;
        [SerializeField] YuGfToggle _togglePrefab;

        YuGfBootstrap _gameFlowBootstrap;
        YuGfMusic _music;
        YuAuAudio _audio;
        ITaltaLorLocalization _localization;
        private readonly Dictionary<YuAuMixerType, YuGfSoundItemVolume> _panels = new Dictionary<YuAuMixerType, YuGfSoundItemVolume>();

        #region PUBLIC INTERFACE FUNCTIONS

        /// <summary>
        /// Picks the config's debug clip for a mixer: Effect and Voice get their own clips, and any
        /// other type, Master included, gets the music clip.
        /// </summary>
        public AudioClip GetAudioClip(YuAuMixerType mixerType)
        {
            return mixerType switch
            {
                YuAuMixerType.Effect => _gameFlowBootstrap.Config.debugEffectClip,
                YuAuMixerType.Voice => _gameFlowBootstrap.Config.debugVoiceClip,
                _ => _gameFlowBootstrap.Config.debugMusicClip,
            };
        }

        #endregion

        #region UNITY FUNCTIONS

        private void Awake()
        {
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            
            _gameFlowBootstrap = TaltaLorSingletonBase<YuGfBootstrap>.Instance;
            _audio = TaltaLorSingletonBase<YuAuAudio>.Instance;
            _music = TaltaLorSingletonBase<YuGfMusic>.Instance;
            
            // Music is stopped so the test clips are heard alone; OnDestroy starts it again.
            _music.MusicStop();
            
            foreach (YuAuMixerType mixerType in TaltaLorEnumCycle<YuAuMixerType>.Values)
            {
                AudioSource audioSource = _audio.GetAudioSource(mixerType);
                audioSource.loop = true;
                // The source is stopped before its clip is swapped, so each test toggle starts
                // from a silent looping source.
                audioSource.Stop();
                audioSource.clip = GetAudioClip(mixerType);

                YuGfSoundItemVolume item = CreateItemVolume(mixerType, transform, mixerType.ToString(), _audio.GetVolume(mixerType));
                // The foreach variable is a fresh copy on each pass, so each lambda keeps its own
                // mixer type.
                item.ToggleEl.toggle.onValueChanged.AddListener((value) => { OnToggleChanged(mixerType, value); });
                item.SliderWithVolumeEl.slider.onValueChanged.AddListener((value) => { OnSliderChanged(mixerType, value); });
                // Stored so that OnSliderChanged and OnToggleChanged can look the row up by mixer
                // type.
                _panels.TryAdd(mixerType, item);
            }
        }

        #endregion

        #region EVENT FUNCTIONS

        private void OnSliderChanged(YuAuMixerType mixerType, float value)
        {
            _panels[mixerType].SliderWithVolumeEl.volume.text = value.ExtToPercent().ToString();
            _audio.SetVolume(mixerType, value);
        }

        private void OnToggleChanged(YuAuMixerType mixerType, bool value)
        {
            // The Master toggle plays nothing itself. Setting isOn on each other row's toggle
            // fires that toggle's onValueChanged when its state changes. That runs this method for
            // that mixer, which plays or stops its clip.
            if (mixerType == YuAuMixerType.Master)
            {
                foreach (YuAuMixerType key in TaltaLorEnumCycle<YuAuMixerType>.Values)
                {
                    if (key != YuAuMixerType.Master)
                    {
                        if (_panels.TryGetValue(key, out YuGfSoundItemVolume item))
                        {
                            item.ToggleEl.toggle.isOn = value;
                        }
                    }
                }

                return;
            }

            PlayStopByMixerType(mixerType, value);
        }

        private void PlayStopByMixerType(YuAuMixerType mixerType, bool value)
        {
            AudioSource audioSource = _audio.GetAudioSource(mixerType);

            // A source with no clip is left alone.
            if (audioSource.clip != null)
            {
                if (value)
                {
                    audioSource.Play();
                }
                else
                {
                    audioSource.Stop();
                }
            }
        }

        private void OnDestroy()
        {
            // Unity objects test false once destroyed, so these checks skip singletons that were
            // already torn down before this panel is destroyed.
            if (_music)
            {
                _music.MusicPlay();
            }

            foreach (YuAuMixerType mixerType in TaltaLorEnumCycle<YuAuMixerType>.Values)
            {
                if (_audio)
                {
                    AudioSource source = _audio.GetAudioSource(mixerType);
                    source.Stop();
                    source.loop = false;
                    // Loop and clip are reset so the shared sources no longer carry the test
                    // setup.
                    source.clip = null;
                }

                if (_panels.TryGetValue(mixerType, out YuGfSoundItemVolume item))
                {
                    item.ToggleEl.toggle.onValueChanged.RemoveAllListeners();
                    item.SliderWithVolumeEl.slider.onValueChanged.RemoveAllListeners();
                }
            }
        }

        #endregion

        #region PRIVATE INTERFACE FUNCTIONS

        private YuGfSoundItemVolume CreateItemVolume(YuAuMixerType mixerType, Transform parent, string label, float volume)
        {
            // The slider row is instantiated before the toggle, so the toggle follows it in the
            // parent's child order.
            YuGfSoundItemVolume graphicItemToggle = new YuGfSoundItemVolume();
            graphicItemToggle.SliderWithVolumeEl = Instantiate(_sliderWithVolumePrefab, parent);
            graphicItemToggle.ToggleEl = Instantiate(_togglePrefab, parent);

            // The label is the mixer name followed by a localized suffix.
            graphicItemToggle.SliderWithVolumeEl.label.text = label + " " + _localization.Get("sound_volume_label");
            graphicItemToggle.SliderWithVolumeEl.volume.text = volume.ExtToPercent().ToString();
            // The slider value is set before Awake adds its listener, so this initial value does
            // not run OnSliderChanged.
            graphicItemToggle.SliderWithVolumeEl.slider.value = volume;

            graphicItemToggle.ToggleEl.label.text = label + " " + _localization.Get("sound_test_label");

            return graphicItemToggle;
        }

        #endregion

        private class YuGfSoundItemVolume
        {
            public YuGfSliderWithVolume SliderWithVolumeEl;
            public YuGfToggle ToggleEl;
        }
    }
}
