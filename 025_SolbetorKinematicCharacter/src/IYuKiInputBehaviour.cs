/*
 * Supplies raw player input: two-dimensional move and look axes, a zoom value, and boolean queries
 * for the jump, crouch, sprint, walk and attack buttons.
 */
#nullable disable
using UnityEngine;

namespace Solbetor.Kinematic.Character
{
    public interface IYuKiInputBehaviour
    {
        Vector2 GetMove();
        Vector2 GetLook();
        float GetZoom();
        bool IsJumpDown();
        bool IsCrouchDown();
        bool IsCrouchUp();
        bool IsSprintPressed();
        bool IsWalkPressed();
        bool IsAttackPrimaryDown();
        bool IsAttackPrimaryPressed();
        bool IsAttackSecondaryDown();
        bool IsAttackMiddleDown();
    }
}
