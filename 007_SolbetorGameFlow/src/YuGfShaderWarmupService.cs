/*
 * Warms every configured shader synchronously through ShaderWarmup.WarmupShader with a default
 * setup, then returns an already completed UniTask. Entries that are null, or that have no shader,
 * are skipped. Every log line passes through Log, which _log can silence.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Experimental.Rendering;

namespace Solbetor.GameFlow
{
    [CreateAssetMenu(fileName = "YuGfShaderWarmupService", menuName = "Solbetor/GameFlow/Warmup/New YuGfShaderWarmupService")]
    public sealed class YuGfShaderWarmupService : YuGfWarmupServiceConfig
    {
        /// <summary>
        /// A wrapper class so that each inspector entry holds one shader reference.
        /// </summary>
        [Serializable]
        private sealed class WarmupTarget
        {
            public Shader Shader;
        }

        [SerializeField]
        private WarmupTarget[] _targets;

        [SerializeField]
        private bool _log = true;

        public override UniTask Warmup()
        {
            // A null or empty target array logs once and completes immediately.
            if (_targets == null || _targets.Length == 0)
            {
                Log("No warmup targets.");
                return UniTask.CompletedTask;
            }

            // The count includes null entries, which the loop below then skips.
            Log($"Start. Shaders: {_targets.Length}");

            foreach (var target in _targets)
            {
                if (target == null || target.Shader == null) continue;
                WarmupShader(target.Shader);
            }

            Log("Complete.");
            return UniTask.CompletedTask;
        }

        private void WarmupShader(Shader shader)
        {
            if (shader == null)
            {
                return;
            }

            // Uses a default ShaderWarmupSetup value. No mesh or vertex layout is configured here.
            ShaderWarmup.WarmupShader(shader, default(ShaderWarmupSetup));
            Log("Shader warmed: " + shader.name);
        }

        private void Log(string message)
        {
            if (_log)
            {
                Debug.Log("[ShaderWarmup] " + message);
            }
        }
    }
}
