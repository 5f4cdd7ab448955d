// Stand-in for UnityEngine.Mathf: exact float math helpers with Unity's semantics.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;

        // Unity on desktop uses the smallest denormal (1.401298E-45).
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Exp(float power) => (float)Math.Exp(power);
        public static float Log(float f, float p) => (float)Math.Log(f, p);
        public static float Log(float f) => (float)Math.Log(f);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);

        // Unity rounds halves to the even number (Math.Round default).
        public static float Round(float f) => (float)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        // Unity's Sign returns 1 for zero.
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Min(float a, float b) => a < b ? a : b;

        public static float Min(params float[] values)
        {
            int count = values.Length;
            if (count == 0)
            {
                return 0f;
            }
            float result = values[0];
            for (int i = 1; i < count; i++)
            {
                if (values[i] < result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        public static int Min(int a, int b) => a < b ? a : b;

        public static int Min(params int[] values)
        {
            int count = values.Length;
            if (count == 0)
            {
                return 0;
            }
            int result = values[0];
            for (int i = 1; i < count; i++)
            {
                if (values[i] < result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        public static float Max(float a, float b) => a > b ? a : b;

        public static float Max(params float[] values)
        {
            int count = values.Length;
            if (count == 0)
            {
                return 0f;
            }
            float result = values[0];
            for (int i = 1; i < count; i++)
            {
                if (values[i] > result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        public static int Max(int a, int b) => a > b ? a : b;

        public static int Max(params int[] values)
        {
            int count = values.Length;
            if (count == 0)
            {
                return 0;
            }
            int result = values[0];
            for (int i = 1; i < count; i++)
            {
                if (values[i] > result)
                {
                    result = values[i];
                }
            }
            return result;
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f)
            {
                return 0f;
            }
            if (value > 1f)
            {
                return 1f;
            }
            return value;
        }

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = DeltaAngle(a, b);
            return a + delta * Clamp01(t);
        }

        public static float InverseLerp(float a, float b, float value)
        {
            if (a != b)
            {
                return Clamp01((value - a) / (b - a));
            }
            return 0f;
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Abs(target - current) <= maxDelta)
            {
                return target;
            }
            return current + Sign(target - current) * maxDelta;
        }

        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float delta = DeltaAngle(current, target);
            if (-maxDelta < delta && delta < maxDelta)
            {
                return target;
            }
            return MoveTowards(current, current + delta, maxDelta);
        }

        // Shortest signed difference from current to target, in (-180, 180].
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return delta;
        }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = t * t * (3f - 2f * t);
            return to * t + from * (1f - t);
        }

        public static float Gamma(float value, float absmax, float gamma)
        {
            bool negative = value < 0f;
            float absValue = Abs(value);
            if (absValue > absmax)
            {
                return negative ? -absValue : absValue;
            }
            float result = Pow(absValue / absmax, gamma) * absmax;
            return negative ? -result : result;
        }

        public static bool Approximately(float a, float b)
        {
            float tolerance = Max(0.000001f * Max(Abs(a), Abs(b)), Epsilon * 8f);
            return Abs(b - a) < tolerance;
        }

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        }

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
        {
            return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
        }

        // Critically damped spring, integrated with a rational approximation of exp(-omega*dt).
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float k = omega * deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);

            float goal = target;
            float maxOffset = maxSpeed * smoothTime;
            float offset = Clamp(current - target, -maxOffset, maxOffset);
            target = current - offset;

            float impulse = (currentVelocity + omega * offset) * deltaTime;
            currentVelocity = (currentVelocity - omega * impulse) * decay;
            float result = target + (offset + impulse) * decay;

            // Do not overshoot the real goal.
            if ((goal - current > 0f) == (result > goal))
            {
                result = goal;
                currentVelocity = (result - goal) / deltaTime;
            }
            return result;
        }

        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDampAngle(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        }

        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
        {
            return SmoothDampAngle(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
        }

        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            target = current + DeltaAngle(current, target);
            return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, deltaTime);
        }

        public static float Repeat(float t, float length)
        {
            return Clamp(t - Floor(t / length) * length, 0f, length);
        }

        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Abs(t - length);
        }

        public static bool IsPowerOfTwo(int value) => value > 0 && (value & (value - 1)) == 0;

        public static int NextPowerOfTwo(int value)
        {
            if (value <= 0)
            {
                return 0;
            }
            value -= 1;
            value |= value >> 1;
            value |= value >> 2;
            value |= value >> 4;
            value |= value >> 8;
            value |= value >> 16;
            return value + 1;
        }

        public static int ClosestPowerOfTwo(int value)
        {
            if (value <= 0)
            {
                return 0;
            }
            int next = NextPowerOfTwo(value);
            int previous = next >> 1;
            if (next <= 0)
            {
                return previous;
            }
            return value - previous < next - value ? previous : next;
        }

        public static float GammaToLinearSpace(float value)
        {
            if (value <= 0.04045f)
            {
                return value / 12.92f;
            }
            if (value < 1f)
            {
                return Pow((value + 0.055f) / 1.055f, 2.4f);
            }
            return Pow(value, 2.2f);
        }

        public static float LinearToGammaSpace(float value)
        {
            if (value <= 0f)
            {
                return 0f;
            }
            if (value <= 0.0031308f)
            {
                return 12.92f * value;
            }
            if (value < 1f)
            {
                return 1.055f * Pow(value, 0.4166667f) - 0.055f;
            }
            return Pow(value, 0.45454545f);
        }

        // Smooth 2D gradient noise in [0, 1]; fixed permutation, so it is deterministic.
        public static float PerlinNoise(float x, float y)
        {
            int[] perm = NoisePermutation;
            double fx = Math.Floor(x);
            double fy = Math.Floor(y);
            int ix = (int)((long)fx & 255);
            int iy = (int)((long)fy & 255);
            double dx = x - fx;
            double dy = y - fy;

            double u = Fade(dx);
            double v = Fade(dy);

            int aa = perm[perm[ix] + iy];
            int ab = perm[perm[ix] + iy + 1];
            int ba = perm[perm[ix + 1] + iy];
            int bb = perm[perm[ix + 1] + iy + 1];

            double n00 = Gradient(aa, dx, dy);
            double n10 = Gradient(ba, dx - 1.0, dy);
            double n01 = Gradient(ab, dx, dy - 1.0);
            double n11 = Gradient(bb, dx - 1.0, dy - 1.0);

            double nx0 = n00 + (n10 - n00) * u;
            double nx1 = n01 + (n11 - n01) * u;
            double n = nx0 + (nx1 - nx0) * v;

            // Unit gradients bound the value by sqrt(0.5); map that range onto [0, 1].
            return Clamp01((float)(0.5 + n * 0.70710678118654752));
        }

        private static readonly int[] NoisePermutation = BuildPermutation();

        private static int[] BuildPermutation()
        {
            int[] table = new int[256];
            for (int i = 0; i < 256; i++)
            {
                table[i] = i;
            }
            uint state = 0x9E3779B9u;
            for (int i = 255; i > 0; i--)
            {
                state = state * 1664525u + 1013904223u;
                int j = (int)((state >> 8) % (uint)(i + 1));
                int swap = table[i];
                table[i] = table[j];
                table[j] = swap;
            }
            int[] doubled = new int[514];
            for (int i = 0; i < 514; i++)
            {
                doubled[i] = table[i & 255];
            }
            return doubled;
        }

        private static double Fade(double t) => t * t * t * (t * (t * 6.0 - 15.0) + 10.0);

        private static double Gradient(int hash, double x, double y)
        {
            // Eight unit directions spaced by 45 degrees.
            const double d = 0.70710678118654752;
            switch (hash & 7)
            {
                case 0: return x;
                case 1: return -x;
                case 2: return y;
                case 3: return -y;
                case 4: return (x + y) * d;
                case 5: return (-x + y) * d;
                case 6: return (x - y) * d;
                default: return (-x - y) * d;
            }
        }
    }
}
