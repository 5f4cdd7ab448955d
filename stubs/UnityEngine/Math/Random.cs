// Stand-in for UnityEngine.Random: Unity's static random API backed by System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int UnitSteps = 1 << 24;

        private static readonly object Gate = new object();
        private static System.Random s_Generator = new System.Random();
        private static int s_Seed;

        public static void InitState(int seed)
        {
            lock (Gate)
            {
                s_Seed = seed;
                s_Generator = new System.Random(seed);
            }
        }

        public static int seed
        {
            get => s_Seed;
            set => InitState(value);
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

        public static Vector3 onUnitSphere
        {
            get
            {
                double z, angle;
                lock (Gate)
                {
                    z = s_Generator.NextDouble() * 2.0 - 1.0;
                    angle = s_Generator.NextDouble() * 2.0 * Math.PI;
                }
                double ring = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
                return new Vector3((float)(ring * Math.Cos(angle)), (float)(ring * Math.Sin(angle)), (float)z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 direction = onUnitSphere;
                double radius;
                lock (Gate)
                {
                    radius = Math.Cbrt(s_Generator.NextDouble());
                }
                return direction * (float)radius;
            }
        }

        // Uniformly distributed rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1, u2, u3;
                lock (Gate)
                {
                    u1 = s_Generator.NextDouble();
                    u2 = s_Generator.NextDouble() * 2.0 * Math.PI;
                    u3 = s_Generator.NextDouble() * 2.0 * Math.PI;
                }
                double a = Math.Sqrt(1.0 - u1);
                double b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }

        public static Quaternion rotationUniform => rotation;

        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);

        public static Color ColorHSV(float hueMin, float hueMax) => ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color result = Color.HSVToRGB(h, s, v, true);
            result.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return result;
        }
    }
}
