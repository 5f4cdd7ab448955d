// Stand-in for Unity.Mathematics.float3 and float4: vectors of floats, convertible to and from Unity's vectors.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Only addition and float scaling exist here; the library's float3 also has subtraction,
        /// division and other component-wise operators.
        /// </summary>
        public static float3 operator +(float3 a, float3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator *(float s, float3 v) => new(s * v.x, s * v.y, s * v.z);
        public static float3 operator *(float3 v, float s) => s * v;

        public static implicit operator Vector3(float3 v) => new(v.x, v.y, v.z);
        public static implicit operator float3(Vector3 v) => new(v.x, v.y, v.z);
    }

    [Serializable]
    public struct float4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public float4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }
}
