/*
 * Abstracts where player input comes from: axes for moving, looking and zooming, and per-action
 * button checks. GetLook can return raw values, and IsInteract is given the frame's delta time.
 */
using UnityEngine;

namespace Solbetor.Locomotion.System
{
    public interface IYuLsInput
    {
        Vector2 GetMove();
        Vector2 GetLook(bool isRaw = false);
        float GetZoom();
        bool IsJumpDown();
        bool IsJumpDownHold();
        bool IsVerticalUpHold();
        bool IsVerticalDownHold();
        bool IsAiming();
        bool IsCrouchDown();
        bool IsCrouchUp();
        bool IsSprintDown();
        bool IsWalkDown();
        bool IsSlowMotionDown();
        bool IsPauseDown();
        bool IsInteract(float deltaTime);
        bool IsNoClipDown();
        bool IsChangeRotationModeDown();
    }
}
