/*
 * Warmup step that does no real work and only waits _delay seconds (5 by default), giving the
 * warmup sequence a fixed duration.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Solbetor.GameFlow
{
    [CreateAssetMenu(menuName = "Solbetor/GameFlow/Warmup/New YuGfFakeWarmupService", fileName = "YuGfFakeWarmupService")]
    public class YuGfFakeWarmupService : YuGfWarmupServiceConfig
    {
        [SerializeField] private float _delay = 5f;
        public override async UniTask Warmup()
        {
            await UniTask.Delay(TimeSpan.FromSeconds(_delay));
        }
    }
}
