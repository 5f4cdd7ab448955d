/*
 * A mutable mantle request used by the mantle component; Reset sets it back to None and zeroes
 * every value.
 */
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Locomotion.System.V1
{
    // Request
    public class YuLsMantleParams
    {
        public YuLsMantleType MantleType;
        public UnityEngine.Vector3 RequestForward;
        public float MantleWorldPositionY;
        public float MantleHeight;

        public void Reset()
        {
            MantleType = YuLsMantleType.None;
            MantleHeight = 0f;
            MantleWorldPositionY = 0f;
            RequestForward = UnityEngine.Vector3.zero;
        }

        /// <summary>
        /// Height is the target Y minus the motor's transient Y less CollisionOffsetCorrect, then
        /// rounded by ExtRoundTo. For example, target 1.5, position 0.52 and offset 0.02 give 1.0
        /// before rounding.
        /// </summary>
        public void SetMantlePositionAndHeight(float mantleWorldPositionY, YuKiMotor motor)
        {
            MantleWorldPositionY = mantleWorldPositionY;
            var diff = MantleWorldPositionY - (motor.TransientPosition.y - motor.CollisionOffsetCorrect);
            MantleHeight = diff.ExtRoundTo();
        }
    }
}
