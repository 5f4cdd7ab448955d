namespace Solbetor.Vehicle
{
    /// <summary>
    /// The axle the motor torque drives.
    /// </summary>
    public enum YuVeWheelTorqueMode
    {
        Front = 0,
        Rear = 1,
        Both = 2,
    }
}
