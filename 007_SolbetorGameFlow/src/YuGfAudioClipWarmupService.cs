/*
 * Preloads the audio data of each clip in an inspector list, one clip at a time, so later playback
 * does not wait on loading. Null entries are skipped and clips that are already loaded are only
 * counted. Each remaining clip is started and then polled once per frame until it leaves the
 * Loading state. After the loop a summary is logged, and the method then waits the configured
 * delay when it is positive.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    [CreateAssetMenu(menuName = "Solbetor/GameFlow/Warmup/New YuGfAudioClipWarmupService", fileName = "YuGfAudioClipWarmupService")]
    public sealed class YuGfAudioClipWarmupService : YuGfWarmupServiceConfig
    {
        [SerializeField] private AudioClip[] _clips;
        [SerializeField] private float _delay = 1f;

        public override async UniTask Warmup()
        {
            if (_clips == null || _clips.Length == 0)
            {
                return;
            }

            int loadedCount = 0;

            int failedCount = 0;

            foreach (var clip in _clips)
            {
                if (clip == null)
                {
                    continue;
                }

                if (clip.loadState == AudioDataLoadState.Loaded)
                {
                    loadedCount++;
                    continue;
                }

                // The while loop below yields one frame at a time while the clip reports Loading,
                // so the next clip is not started until this one settles.
                clip.LoadAudioData();

                while (clip.loadState == AudioDataLoadState.Loading)
                {
                    await UniTask.Yield();
                }

                // A state other than Loaded or Failed, such as Unloaded, adds to neither count.
                switch (clip.loadState)
                {
                    case AudioDataLoadState.Loaded:
                        loadedCount++;
                        break;

                    case AudioDataLoadState.Failed:
                        failedCount++;
                        Debug.LogError($"[AudioClipWarmup] Failed to load '{clip.name}'.", clip);
                        break;
                }
            }
            
            // The denominator is the whole array, nulls included: three slots with one null and
            // two loads gives "2/3".
            Debug.Log($"[AudioClipWarmup] Complete. " +
                                      $"Loaded: {loadedCount}/{_clips.Length}, " +
                                      $"Failed: {failedCount}");

            if (_delay > 0f)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(_delay));
            }
        }
    }
}
