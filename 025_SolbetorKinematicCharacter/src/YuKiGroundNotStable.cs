using UnityEngine;
using Solbetor.Kinematic.Character;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiGroundNotStable : YuKiMotorDetector
    {
        private float _angleSaved;

        protected override void OnMotorEnter(YuKiMotor motor)
        {
            // The motor's own limit is kept here so OnMotorExit can put it back after it is
            // zeroed.
            _angleSaved = motor.settings.maxStableSlopeAngle;
            motor.settings.maxStableSlopeAngle = 0;
        }

        protected override void OnMotorExit(YuKiMotor motor)
        {
            motor.settings.maxStableSlopeAngle = _angleSaved;
        }
    }
}
