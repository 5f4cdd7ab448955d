/*
 * Spawns each listed visual effect prefab in turn, reinitialises and plays it for five frames,
 * then stops and destroys it. Progress is reported as effects done over effect count after each
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;
using Cysharp.Threading.Tasks;
using PlayerLoopTiming = Cysharp.Threading.Tasks.PlayerLoopTiming;

namespace Solbetor.Core
{
    [CreateAssetMenu(fileName = "TaltaLorVisualEffectWarmupTask", menuName = "Solbetor/New TaltaLorVisualEffectWarmupTask")]
    public sealed class TaltaLorVisualEffectWarmupTask : TaltaLorWarmupTask
    {
        public List<VisualEffect> prefabs = new();

        public override int Steps => prefabs.Count;

        public override async UniTask WarmupAsync(ITaltaLorWarmupProgress progress)
        {
            for (var i = 0; i < prefabs.Count; i++)
            {
                var vfx = Instantiate(prefabs[i]);
                // Reinit resets the copy before Play, so it starts from its initial state.
                vfx.Reinit();
                vfx.Play();

                await UniTask.DelayFrame(5);

                vfx.Stop();

                Destroy(vfx.gameObject);

                progress.Progress((float)(i + 1) / prefabs.Count);

                await UniTask.Yield();
            }
        }
    }
}
