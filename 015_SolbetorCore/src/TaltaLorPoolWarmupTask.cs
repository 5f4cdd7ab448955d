/*
 * Spawns each pool entry's prefab as many times as its count, keeps each copy active for two
 * frames, then deactivates and destroys it. Steps is the sum of all counts, so progress moves by
 * one instance rather than by one pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cysharp.Threading.Tasks;
using PlayerLoopTiming = Cysharp.Threading.Tasks.PlayerLoopTiming;

namespace Solbetor.Core
{
    [CreateAssetMenu(fileName = "TaltaLorPoolWarmupTask", menuName = "Solbetor/New TaltaLorPoolWarmupTask")]
    public sealed class TaltaLorPoolWarmupTask : TaltaLorWarmupTask
    {
        public List<PoolInfo> pools = new();

        public override int Steps => pools.Sum(x => x.count);

        public override async UniTask WarmupAsync(ITaltaLorWarmupProgress progress)
        {
            var current = 0;

            foreach (var pool in pools)
            {
                for (var i = 0; i < pool.count; i++)
                {
                    var go = Instantiate(pool.prefab);
                    go.SetActive(true);

                    await UniTask.DelayFrame(2);

                    go.SetActive(false);

                    Destroy(go);

                    // Steps is summed again for each report; with pools of 3 and 2, the reports
                    // run from 1/5 through 5/5.
                    progress.Progress((float)++current / Steps);

                    await UniTask.Yield();
                }
            }
        }

        /// <summary>
        /// Serializable so the list can be edited in the inspector; count is the number of
        /// instances spawned for prefab.
        /// </summary>
        [System.Serializable]
        public struct PoolInfo
        {
            public GameObject prefab;
            public int count;
        }
    }
}
