using UnityEngine;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// Result of one step's ground probe. IsStableOnGround: ground within the stable slope angle;
    /// FoundAnyGround: any ground, steeper slopes included. GroundCollider is null in the air.
    /// </summary>
    public struct YuKiGroundingReport
    {
        public bool FoundAnyGround;
        public bool IsStableOnGround;
        public bool SnappingPrevented;
        public Vector3 GroundNormal;
        public Vector3 InnerGroundNormal;
        public Vector3 OuterGroundNormal;
        public Vector3 GroundPoint;
        public Collider GroundCollider;
    }
}
