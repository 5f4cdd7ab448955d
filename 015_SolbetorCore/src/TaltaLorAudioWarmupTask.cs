/*
 * Loads the audio data of each listed clip one clip at a time and reports the fraction of clips
 * done after each. Steps equals the clip count, so each clip counts as one step of the overall
 * warmup.
 */
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using PlayerLoopTiming = Cysharp.Threading.Tasks.PlayerLoopTiming;

namespace Solbetor.Core
{
    [CreateAssetMenu(fileName = "TaltaLorAudioWarmupTask", menuName = "Solbetor/New TaltaLorAudioWarmupTask")]
    public sealed class TaltaLorAudioWarmupTask : TaltaLorWarmupTask
    {
        public List<AudioClip> clips = new();

        public override int Steps => clips.Count;

        public override async UniTask WarmupAsync(ITaltaLorWarmupProgress progress)
        {
            for (var i = 0; i < clips.Count; i++)
            {
                var clip = clips[i];

                // Already loaded clips skip the load. The wait loop exits as soon as the state
                // leaves Loading, so a load that ends in Failed also ends the wait and still
                // counts as a step.
                if (clip.loadState != AudioDataLoadState.Loaded)
                {
                    clip.LoadAudioData();

                    while (clip.loadState == AudioDataLoadState.Loading)
                        await UniTask.Yield();
                }

                progress.Progress((float)(i + 1) / clips.Count);

                await UniTask.Yield();
            }
        }
    }
}
