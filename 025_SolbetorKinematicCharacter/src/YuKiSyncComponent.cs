/*
 * Enumerations for weapon category, movement speed mode and direction mode.
 */
#nullable disable
using UnityEngine;

namespace Solbetor.Kinematic.Character
{
    public enum YuKiWeaponType
    {
        None,
        Melee,
        Shoot
    }

    public enum YuKiMovementState
    {
        Run,
        Sprint,
        Walk
    }

    public enum YuKiDirectionState
    {
        Oneway,
        Freeform
    }

}
