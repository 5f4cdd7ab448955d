// Stand-in for UnityEngine's physics enums: ForceMode, QueryTriggerInteraction, RigidbodyInterpolation,
// RigidbodyConstraints and CollisionDetectionMode.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    /// <summary>
    /// Unity also has Continuous (1) and ContinuousSpeculative (3).
    /// </summary>
    public enum CollisionDetectionMode
    {
        Discrete = 0,
        ContinuousDynamic = 2
    }
}
