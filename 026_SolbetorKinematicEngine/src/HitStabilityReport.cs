namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// The motor's verdict on one hit: stable ground the character may stand on, or not (walls,
    /// slopes steeper than settings.maxStableSlopeAngle). Callbacks may change it in place.
    /// </summary>
    public struct HitStabilityReport
    {
        public bool IsStable;
    }
}
