using System;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// The motor's capsule and slope limit. capsuleRadius and capsuleHeight always hold the current
    /// capsule (SetCapsuleDimensions writes them); maxStableSlopeAngle is in degrees.
    /// </summary>
    [Serializable]
    public class YuKiMotorSettings
    {
        public float capsuleRadius = 0.5f;
        public float capsuleHeight = 2f;
        public float maxStableSlopeAngle = 60f;
    }
}
