using UnityEngine;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// Supplies a moving platform's goal pose for each physics step.
    /// </summary>
    public interface IYuKiMoverContract
    {
        void UpdateMovement(out Vector3 goalPosition, out Quaternion goalRotation, float deltaTime);
    }
}
