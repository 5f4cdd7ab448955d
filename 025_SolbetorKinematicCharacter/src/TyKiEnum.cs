/*
 * Enumerations for character state: bonus orientation mode, stance, movement speed tier and its
 * override, and idle pose.
 */
namespace Solbetor.Kinematic.Character
{
    public enum YuKiBonusOrientationMethod
    {
        None,
        TowardsGravity,
        TowardsGroundSlopeAndGravity,
    }

    public enum YuKiLocomotionState
    {
        Stand,
        Crouch,
        Swimming
    }

    public enum YuKiLocomotionMovementState
    {
        Idle,
        Walk,
        Run,
        Sprint
    }

    public enum YuKiLocomotionMovementStateOverride
    {
        None,
        Walk,
        Run,
        Sprint,
        /// <summary>
        /// Determined has None's value, so the two compare equal.
        /// </summary>
        Determined = None
    }

    public enum YuKiIdleState
    {
        Default,
        Crouch
    }


   
}
