/*
 * Logs a module's motor base velocity and the jump and jump-hold flags from its cached motor input
 * to the Unity console, after the given message.
 */
using UnityEngine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Kinematic.Motor
{
    public static class YuKimHelper
    {
        public static void DebugCharacterModule(string message, YuKimModule module)
        {
            Debug.Log(
                $"{message} -> BaseVelocity: {module.Motor.BaseVelocity}; Inputs: IsJump: {module.input.CachedMotorInputStruct.IsJump}, IsJumpHold: {module.input.CachedMotorInputStruct.IsJumpHold}");
        }
    }
}
