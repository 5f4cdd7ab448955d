// Stand-in for Unity.Mathematics.quaternion: a rotation as a float4 (x, y, z, w), convertible to and from Unity's Quaternion.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public struct quaternion
    {
        public float4 value;

        public quaternion(float4 value)
        {
            this.value = value;
        }

        /// <summary>The rotation whose forward (z) is the given direction and whose up leans to up.</summary>
        public static quaternion LookRotation(float3 forward, float3 up) => Quaternion.LookRotation(forward, up);

        public static implicit operator Quaternion(quaternion q) => new(q.value.x, q.value.y, q.value.z, q.value.w);
        public static implicit operator quaternion(Quaternion q) => new(new float4(q.x, q.y, q.z, q.w));
    }
}
