using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Tester switches set from the debug panel, and the time scale that play runs at.
    /// </summary>
    public sealed class YuGfDebug : TaltaLorSingletonDontDestroyOnLoad<YuGfDebug>
    {
        public enum YuGfDebugTimeScale
        {
            X1,
            X0_25,
            X0_5,
            X2,
            X4,
        }

        public bool GodMode { get; set; }
        public bool NoClipMode { get; set; }
        public bool UnlockAllMode { get; set; }
        public bool InfiniteAllMode { get; set; }

        /// <summary>
        /// Takes effect the next time play starts or resumes.
        /// </summary>
        public YuGfDebugTimeScale TimeScale { get; set; }

        public float TimeScaleNormalized => TimeScale switch
        {
            YuGfDebugTimeScale.X0_25 => 0.25f,
            YuGfDebugTimeScale.X0_5 => 0.5f,
            YuGfDebugTimeScale.X2 => 2f,
            YuGfDebugTimeScale.X4 => 4f,
            _ => 1f,
        };
    }
}
