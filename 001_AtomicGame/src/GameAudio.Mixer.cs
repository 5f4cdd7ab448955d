using System.Runtime;
using System.Runtime.CompilerServices;
using Atomic.Elements;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Burst.LowLevel;
using UnityEngine;
using UnityEngine.Audio;

#if   UNITY_EDITOR
using Solbetor.Entities.Editors;
using Solbetor.Attributes.Editors;
using Solbetor.Attributes;
using Atomic.Entities;
#else
using Atomic.Entities;
using Atomic.Attributes;
#endif

internal static class BurstOptionsPreloader
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
    static void Initialize()
    {
        var options = BurstCompiler.Options;
    }
}
