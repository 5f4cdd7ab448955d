// Stand-in for Unity.Burst: the compile attribute and the compiler's options; code runs as plain .NET here.
using System;

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method)]
    public sealed class BurstCompileAttribute : Attribute
    {
    }

    public static class BurstCompiler
    {
        public static BurstCompilerOptions Options { get; } = new();
    }

    /// <summary>Burst compilation is off: there is no Burst compiler here.</summary>
    public sealed class BurstCompilerOptions
    {
    }
}

namespace Unity.Burst.Intrinsics
{
    // Imported by the game, but none of its intrinsics is used.
    internal static class Intrinsics
    {
    }
}

namespace Unity.Burst.LowLevel
{
    // Imported by the game, but none of its low-level calls is used.
    internal static class LowLevel
    {
    }
}
