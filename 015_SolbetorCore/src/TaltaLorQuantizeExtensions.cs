using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorQuantizeExtensions
    {
        /// <summary>
        /// The comparisons are strict: with the default threshold, 0.6 → 1, 0.5 → 0 and -0.7 → -1.
        /// </summary>
        public static float ExtQuantized(this float v, float threshold = 0.5f)
        {
            if (v > threshold) return 1f;
            if (v < -threshold) return -1f;
            return 0f;
        }

        public static void ExtQuantize(this ref float v, float threshold = 0.5f)
        {
            v = ExtQuantized(v, threshold);
        }

        public static Vector2 ExtQuantized(this Vector2 v, float threshold = 0.5f)
        {
            return new Vector2(v.x.ExtQuantized(threshold), v.y.ExtQuantized(threshold));
        }

        public static void ExtQuantize(this ref Vector2 v, float threshold = 0.5f)
        {
            v.x = v.x.ExtQuantized(threshold);
            v.y = v.y.ExtQuantized(threshold);
        }
    }
}
