/*
 * Decides whether a standing character can drop off the ledge it is on and catch that ledge, and
 * runs the drop-hang state. The state's input handler checks the cheap conditions and then calls
 * CanEnterAsDrop. That method probes for the wall face below the feet, moves and turns the
 * character onto it, and picks free or braced hang from whether anything lies under the ledge. It
 * also stores target axes in the shared params. OnEnter plays the enter animation, whose finish
 * callback applies the final rotation and offsets so CanSelfExit can report Idle.
 */
using System;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsClimbEnterAsDropHelper
    {
        /// <summary>
        /// This is not a pure check: params are reset on every call, and once the wall probe passes
        /// the motor is already moved and rotated before true is returned.
        /// </summary>
        public static bool CanEnterAsDrop(YuKiMotor motor, YuLsClimbConfig config, YuLsClimbParams p)
        {
            p.ResetParams();

            if (!TryHangWallInFront(motor, config, p, out var wallHit))
                return YuLsClimbHelper.Fail(p);

            SnapToWallLedge(motor, config, p, wallHit, out var characterRotation);

            // 떨어진 (낭떠러지) 여부에 따라서 HangType 설정
            p.SetHangType(GetHangTypeForEnterAsDrop(motor, config, wallHit));

            // The targets are the current forward and right turned 180 degrees about CharacterUp,
            // flattened onto CharacterUp's plane and normalized.
            p.TargetCharacterForward = Vector3.ProjectOnPlane(characterRotation * motor.CharacterForward, motor.CharacterUp).normalized;
            p.TargetCharacterRight = Vector3.ProjectOnPlane(characterRotation * motor.CharacterRight, motor.CharacterUp).normalized;
            p.TargetCharacterUp = motor.CharacterUp;

            return true;
        }

        // ----------
        // SnapToWallLedge
        // ----------

        private static YuLsClimbHangType GetHangTypeForEnterAsDrop(YuKiMotor motor, YuLsClimbConfig config, RaycastHit wallHit)
        {
            // The ray starts level with the wall hit horizontally, at the character's height
            // lowered by capsule height plus collision offset. It is then raised by
            // enterAsDropCastUpOffset, moved out along the wall normal, and cast back into the
            // wall.
            var castOrigin = new Vector3(wallHit.point.x, motor.TransientPosition.y, wallHit.point.z) +
                             -motor.CharacterUp * (motor.settings.capsuleHeight + motor.CollisionOffsetCorrect) +
                             motor.CharacterUp * config.enterAsDropCastUpOffset +
                             wallHit.normal * config.enterAsDropCastForwardOffset;
            var castDirection = -wallHit.normal;
            var castDistance = config.enterAsDropCastDistance;
            var isFalling = !TaltaLorCustomCastHelper.RayCastNonAllocWithDebug(castOrigin, castDirection, castDistance, out _,
                motor.Capsule, Color.red, Color.green, 0);
            // A miss means nothing under the ledge, so the hang is free; a hit gives a braced
            // hang.
            return isFalling ? YuLsClimbHangType.FreeHang : YuLsClimbHangType.BracedHang;
        }

        private static void SnapToWallLedge(YuKiMotor motor, YuLsClimbConfig config, YuLsClimbParams p, RaycastHit wallHit, out Quaternion rot)
        {
            // The probe hits the face from the drop side, so subtracting the normal pulls the
            // point back by enterAsDropWallSnapOffset toward the character; height stays at the
            // current y.
            var position = wallHit.point - wallHit.normal * config.enterAsDropWallSnapOffset;
            position.y = motor.TransientPosition.y;

            var characterRotation = motor.TransientRotation;
            YuLsHelper.RotateStep(ref characterRotation, motor.CharacterUp, wallHit.normal, 0);

            motor.SetTransformPositionAndRotation(position, characterRotation, internalCall: true);
            rot = Quaternion.AngleAxis(180, motor.CharacterUp); // 반대 방향 바라보는 상태
        }
        
        // ----------
        // CanHangWallInFront
        // - 벽면 판정
        // - 벽면 각도 제한
        // - 벽면 시작점 판정
        // ----------

        #region CanHangWallInFront

        private static bool TryHangWallInFront(YuKiMotor motor, YuLsClimbConfig config, YuLsClimbParams p, out RaycastHit hit)
        {
            // 벽면 판정
            if (!CapsuleCast(motor.CharacterForward, motor, config, out hit))
                return false;

            // 벽면 각도 제한
            if (!YuLsClimbHelper.CheckWallNormalAngleLimit(motor, config, hit.normal))
                return false;

            // The second probe uses the found normal as its forward, so origin and sweep are
            // squared to the wall face instead of the character's facing; its hit replaces the
            // first.
            if (!CapsuleCast(hit.normal, motor, config, out hit))
                return false;

            return true;
        }

        private static bool CapsuleCast(Vector3 forward, YuKiMotor motor, YuLsClimbConfig config, out RaycastHit hit)
        {
            // The capsule starts below the feet and enterAsDropCastForwardOffset ahead, then
            // sweeps back 1.5 times that offset. The flag is true only when the helper returns
            // true and the normal's dot with CharacterUp exceeds 0.2 (within about 78 degrees of
            // up). That case is reported as failure and every other case as success.
            var isNotHit = TaltaLorCustomCastHelper.CapsuleCastNonAllocWithDebug(
                                     origin: motor.TransientPosition -
                                             motor.CharacterUp * (motor.settings.capsuleHeight + motor.CollisionOffsetCorrect) +
                                             forward * config.enterAsDropCastForwardOffset,
                                     radius: 0.05f, // Radius가 0.05보다 낮으면 서있다가 일정 방향 입력시 빙빙 돎
                                     height: motor.settings.capsuleHeight,
                                     direction: -forward,
                                     distance: config.enterAsDropCastForwardOffset * 1.5f,
                                     hit: out hit,
                                     excludeCollider: motor.Capsule,
                                     Color.blue, config.debugDuration) && Vector3.Dot(hit.normal, motor.CharacterUp) > 0.2f;

            if (isNotHit)
                return false;

            return true;
        }

        #endregion

        private static void SnapAfterEnterFinished(YuKiMotor motor, YuLsClimbConfig c, YuLsClimbParams p)
        {
            var position = motor.TransientPosition;

            if (p.HangType == YuLsClimbHangType.FreeHang)
            {
                position += motor.CharacterUp * c.enterAsDropFreeHangSnapUpOffset;
                position += motor.CharacterForward * c.enterAsDropFreeHangSnapForwardOffset;
            }
            else
            {
                position += motor.CharacterUp * c.enterAsDropBracedHangSnapUpOffset;
                position += motor.CharacterForward * c.enterAsDropBracedHangSnapForwardOffset;
            }

            motor.SetTransformPosition(position, internalCall: true);
        }

        private static void SnapAfterEnterFinished(YuKiMotor motor, YuLsClimbParams p)
        {
            // A target shorter than 0.001 (squared length below 1e-6) falls back to the current
            // forward, so LookRotation is not handed the near-zero target.
            var f = p.TargetCharacterForward;
            if (f.sqrMagnitude < 1e-6f)
                f = motor.CharacterForward;

            var characterRotation = Quaternion.LookRotation(f, motor.CharacterUp);
            motor.SetTransformRotation(characterRotation, internalCall: true);
        }

        public static void SnapAfterEnterAsDrop(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p)
        {
            // The rotation pass runs before the position pass, which reads motor.CharacterForward
            // for its forward offset.
            SnapAfterEnterFinished(m, p);
            SnapAfterEnterFinished(m, c, p);
        }
    }

    // ==========
    // 상태 본체
    // ==========

    /// <summary>
    /// 뛰어내려 걸리기 상태.
    /// - 입력: 상호작용키
    /// - 자가 종료: Enter 애니메이션 종료시
    /// </summary>
    public class YuLsClimbEnterAsDropState : IYuLsClimbState
    {
        private readonly YuLsClimbComponent _ctx;
        /// <summary>
        /// Cleared on enter and set only by the sequencer finish callback; CanSelfExit waits for
        /// it.
        /// </summary>
        private bool _finish;

        public YuLsClimbState Type => YuLsClimbState.EnterAsDrop;

        public YuLsClimbEnterAsDropState(YuLsClimbComponent ctx) => _ctx = ctx;

        public bool OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
            // Through && short-circuiting, CanEnterAsDrop, which can move the character, runs only
            // once idle, standing, interact pressed and grounded all hold.
            var isSatisfied =
                _ctx.Params.CurrentState == YuLsClimbState.Idle &&
                YuKimStanceMode.IsStanding(_ctx.Owner.MotorCharacter.MotorModule.locomotion.StanceMode) &&
                input.IsInteract && _ctx.Module.ground.IsGrounded &&
                YuLsClimbEnterAsDropHelper.CanEnterAsDrop(_ctx.Motor, _ctx.Config, _ctx.Params);

            if (isSatisfied)
                stopNextInputHandlers = true;

            return isSatisfied;
        }

        public void OnEnter()
        {
            _finish = false;
            _ctx.EnterState();

            // The finish callback snaps before setting _finish, so the final pose is in place
            // before CanSelfExit can report Idle.
            YuLsClimbAnimHelper.PlaySequencer(
                _ctx.AnimSequencer,
                _ctx.Params,
                finishAction: () => { YuLsClimbEnterAsDropHelper.SnapAfterEnterAsDrop(_ctx.Motor, _ctx.Config, _ctx.Params); _finish = true; }
            );
        }

        public void Tick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
        }

        public bool CanSelfExit(out YuLsClimbState next)
        {
            next = YuLsClimbState.Idle;
            return _finish;
        }

        public void OnExit()
        {
        }
    }
}
