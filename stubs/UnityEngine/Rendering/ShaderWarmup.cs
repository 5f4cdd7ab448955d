// Stand-in for UnityEngine.Experimental.Rendering.ShaderWarmup: no GPU here, so warming a shader has nothing to do.
using System;

namespace UnityEngine.Experimental.Rendering
{
    public static class ShaderWarmup
    {
        public static void WarmupShader(Shader shader, ShaderWarmupSetup setup)
        {
            if (shader == null) throw new ArgumentNullException(nameof(shader));
        }
    }

    public struct ShaderWarmupSetup
    {
    }
}
