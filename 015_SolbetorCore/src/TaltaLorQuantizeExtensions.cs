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

        /// <summary>
        /// Rounds to the given number of decimal digits: 1.23456 gives 1.235 with the default 3,
        /// and 0.333 gives 0.33 with 2. The default matches the Vector3 ExtRoundTo factor of 1000.
        /// </summary>
        public static float ExtRoundTo(this float v, int digits = 3)
        {
            float factor = Mathf.Pow(10f, digits);
            return Mathf.Round(v * factor) / factor;
        }

        /// <summary>
        /// A 0..1 fraction as a whole percent, rounded: 0.5 gives 50 and 0.756 gives 76.
        /// </summary>
        public static int ExtToPercent(this float v)
        {
            return Mathf.RoundToInt(v * 100f);
        }
    }
}
