/*
 * Spawns each listed particle prefab, plays it for five frames, stops and clears it, then destroys
 * it, one prefab at a time. Progress is reported as prefabs done over prefab count.
 */
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using PlayerLoopTiming = Cysharp.Threading.Tasks.PlayerLoopTiming;

namespace Solbetor.Core
{
    [CreateAssetMenu(fileName = "TaltaLorParticleWarmupTask", menuName = "Solbetor/New TaltaLorParticleWarmupTask")]
    public sealed class TaltaLorParticleWarmupTask : TaltaLorWarmupTask
    {
        public List<ParticleSystem> prefabs = new();

        public override int Steps => prefabs.Count;

        public override async UniTask WarmupAsync(ITaltaLorWarmupProgress progress)
        {
            for (var i = 0; i < prefabs.Count; i++)
            {
                var fx = Instantiate(prefabs[i]);
                fx.Play();

                await UniTask.DelayFrame(5);

                // The true argument also stops child systems, and StopEmittingAndClear removes
                // live particles at once.
                fx.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

                Destroy(fx.gameObject);

                progress.Progress((float)(i + 1) / prefabs.Count);

                await UniTask.Yield();
            }
        }
    }
}
