/*
 * Checks each material in an inspector list and logs whether it can render; it does not compile or
 * draw anything. A material counts as warmed up when it has a shader, the shader reports
 * isSupported, and the material has at least one pass. Any other case is counted as failed and
 * logged. One frame is yielded after each checked material, then a summary is logged and the
 * method waits the configured delay when it is positive.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    [CreateAssetMenu(menuName = "Solbetor/GameFlow/Warmup/New YuGfMaterialWarmupService", fileName = "YuGfMaterialWarmupService")]
    public sealed class YuGfMaterialWarmupService : YuGfWarmupServiceConfig
    {
        [SerializeField] private Material[] _materials;
        [SerializeField] private float _delay = 1f;

        public override async UniTask Warmup()
        {
            if (_materials == null || _materials.Length == 0)
            {
                return;
            }

            int warmedUpCount = 0;
            int failedCount = 0;

            foreach (var material in _materials)
            {
                if (material == null)
                {
                    continue;
                }
            
                Shader shader = material.shader;

                // A missing or unsupported shader reaches continue before the yield below, so no
                // frame passes for it.
                if (shader == null || shader.isSupported == false)
                {
                    failedCount++;
                    Debug.LogError($"[MaterialWarmup] Shader is not supported for '{material.name}'.", material);
                    continue;
                }

                if (material.passCount > 0)
                {
                    warmedUpCount++;
                }
                else
                {
                    failedCount++;
                    Debug.LogError($"[MaterialWarmup] Material '{material.name}' has no valid passes.", material);
                }
                
                // This spreads the checks over frames, one per material that got this far.
                await UniTask.Yield();
            }
            
            // The denominator is the array length, null slots included, so the two counts can sum
            // to less than it.
            Debug.Log($"[MaterialWarmup] Complete. " +
                      $"Warmed Up: {warmedUpCount}/{_materials.Length}, " +
                      $"Failed: {failedCount}");

            if (_delay > 0f)
            {
                await UniTask.Delay(TimeSpan.FromSeconds(_delay));
            }
        }
    }
}
