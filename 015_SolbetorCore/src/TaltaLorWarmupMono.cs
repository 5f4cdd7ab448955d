/*
 * Scene entry point for warmup. Awake builds a service from the assigned config, and WarmupAsync
 * passes the given progress receiver through to it.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorWarmupMono : TaltaLorMonoBehaviour
    {
        [SerializeField] TaltaLorWarmupConfig _warmupConfig;
        
        TaltaLorWarmupService _warmupService;

        private void Awake()
        {
            if (_warmupConfig == null)
            {
                Debug.LogError($"{nameof(TaltaLorWarmupMono)}: WarmupConfig is null", this);
                return;
            }
            
            _warmupService = new TaltaLorWarmupService(_warmupConfig);
        }
        
        public async UniTask WarmupAsync(ITaltaLorWarmupProgress progress)
        {
            // Builds the service on demand when WarmupAsync runs before Awake, or after Awake
            // skipped it because the config was null.
            if (_warmupService == null)
                _warmupService = new TaltaLorWarmupService(_warmupConfig);
            
            await _warmupService.WarmupAsync(progress);
        }
    }
}
