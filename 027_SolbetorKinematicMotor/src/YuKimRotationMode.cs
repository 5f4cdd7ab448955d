/*
 * Facing modes; YuKimCharacter faces the move direction only under VelocityDirection and the
 * reference direction otherwise.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// Rotation mode
    /// </summary>
    public enum YuKimRotationMode
    {
        VelocityDirection,
        LookingDirection,
        Aiming,
    }
}
