// Stand-in for UnityEngine.Random: Unity's static random API backed by System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int UnitSteps = 1 << 24;

        private static readonly object Gate = new object();
        private static System.Random s_Generator = new System.Random();

        public static void InitState(int seed)
        {
            lock (Gate)
            {
                // The same seed yields a different sequence of values than in Unity, because
                // System.Random takes the place of Unity's own generator.
                s_Generator = new System.Random(seed);
            }
        }

        // Uniform in [0, 1], both ends included.
        public static float value
        {
            get
            {
                lock (Gate)
                {
                    return s_Generator.Next(0, UnitSteps + 1) / (float)UnitSteps;
                }
            }
        }

        // Inclusive of both ends.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // min inclusive, max exclusive; when max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            lock (Gate)
            {
                if (minInclusive < maxExclusive)
                {
                    long span = (long)maxExclusive - minInclusive;
                    return (int)(minInclusive + s_Generator.NextInt64(span));
                }
                long reverseSpan = (long)minInclusive - maxExclusive;
                return (int)(minInclusive - s_Generator.NextInt64(reverseSpan));
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle, radius;
                lock (Gate)
                {
                    angle = s_Generator.NextDouble() * 2.0 * Math.PI;
                    radius = Math.Sqrt(s_Generator.NextDouble());
                }
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
