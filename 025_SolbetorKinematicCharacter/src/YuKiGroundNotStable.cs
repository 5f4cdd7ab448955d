/*
 * Makes every slope unstable for motors inside this volume by zeroing their maxStableSlopeAngle on
 * entry and restoring the saved angle on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Kinematic.Character;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiGroundNotStable : YuKiMotorDetector
    {
        private readonly Dictionary<YuKiMotor, float> _angleSaved = new();

        protected override void OnMotorEnter(YuKiMotor motor)
        {
            _angleSaved[motor] = motor.settings.maxStableSlopeAngle;
            motor.settings.maxStableSlopeAngle = 0;
        }

        protected override void OnMotorExit(YuKiMotor motor)
        {
            // With no saved entry, Remove leaves angle at 0, so the setting stays zero.
            _angleSaved.Remove(motor, out var angle);
            motor.settings.maxStableSlopeAngle = angle;
        }
    }
}
