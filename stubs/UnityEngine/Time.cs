// Stand-in for UnityEngine.Time: advanced by EngineLoop, one fixed frame time per frame.
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Unlike Unity's real clock, which advances within a frame, this only repeats
        /// unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = Mathf.Max(0f, value);
        }

        internal static void Reset()
        {
            _timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
