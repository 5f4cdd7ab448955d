// Stand-in for Unity.Mathematics.math: the float, vector and rotation functions the game calls.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    public static partial class math
    {
        public static float clamp(float x, float a, float b) => Math.Max(a, Math.Min(b, x));
        public static float abs(float x) => Math.Abs(x);
        public static float acos(float x) => MathF.Acos(x);
        public static float degrees(float radians) => radians * (180f / MathF.PI);
        public static float dot(float4 a, float4 b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static float lengthsq(float3 v) => v.x * v.x + v.y * v.y + v.z * v.z;
        public static float3 up() => new(0f, 1f, 0f);

        public static float3 normalize(float3 v)
        {
            var length = MathF.Sqrt(lengthsq(v));
            return new float3(v.x / length, v.y / length, v.z / length);
        }

        /// <summary>Spherical interpolation along the shorter arc.</summary>
        public static quaternion slerp(quaternion a, quaternion b, float t) => Quaternion.SlerpUnclamped(a, b, t);
    }
}
