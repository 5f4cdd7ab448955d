/*
 * Converts volume values between decibels, linear gain and a 0–1 range, and holds the names of the
 * exposed mixer volume parameters. PauseAll pauses every playing AudioSource in the scene,
 * including those on inactive objects, and records them in a shared static list. ResumeAll
 * unpauses only the recorded sources and then clears the list. Call ResumeAll before calling
 * PauseAll again: the second call clears the list, and sources it paused are no longer playing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorAudioHelper
    {
        private const float MinHumanDecibel = -80f;

        public const string ExposedMasterVolume =  "MasterVolume";
        public const string ExposedMusicVolume =   "MusicVolume";
        public const string ExposedEffectVolume =  "EffectVolume";
        public const string ExposedUiVolume =      "UiVolume";

        /// <summary>
        /// Maps linearly after clamping. With the defaults, -80 dB gives 0, -40 dB gives 0.5 and 0
        /// dB gives 1.
        /// </summary>
        public static float AudioDecibelToNormalized(float db, float minDb = MinHumanDecibel, float maxDb = 0f)
        {
            db = Mathf.Clamp(db, minDb, maxDb);
            return Mathf.InverseLerp(minDb, maxDb, db);
        }

        public static float NormalizedToAudioDecibel(float normalized, float minDb = MinHumanDecibel, float maxDb = 0f)
        {
            normalized = Mathf.Clamp01(normalized);
            return Mathf.Lerp(minDb, maxDb, normalized);
        }

        /// <summary>
        /// The 0.0001 floor caps the result at -80 dB, so zero or negative gain gives a finite
        /// value: log10(0.0001) is -4, times 20 is -80.
        /// </summary>
        public static float LinearToDb(float linear) => Mathf.Log10(Mathf.Max(linear, 0.0001f)) * 20f;

        /// <summary>
        /// Inverse of LinearToDb: 0 dB gives 1 and -20 dB gives 0.1.
        /// </summary>
        public static float DbToLinear(float db) => Mathf.Pow(10f, db / 20f);

        public static void PauseAll()
        {
            _pausedSources.Clear();
            AudioSource[] sources = GameObject.FindObjectsByType<AudioSource>(FindObjectsInactive.Include, FindObjectsSortMode.None);
            foreach (AudioSource source in sources)
            {
                if (source == null) continue;
                if (source.isPlaying)
                {
                    source.Pause();
                    _pausedSources.Add(source);
                }
            }
        }

        /// <summary>
        /// Unpause all paused audio sources.
        /// </summary>
        public static void ResumeAll()
        {
            foreach (AudioSource source in _pausedSources)
            {
                if (source != null)
                {
                    source.UnPause();
                }
            }
            _pausedSources.Clear();
        }
        private static readonly List<AudioSource> _pausedSources = new List<AudioSource>();
    }
}
