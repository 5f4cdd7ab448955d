/*
 * Lets an airborne, falling character moving forward catch a ledge in front of it. The state's
 * input handler checks idle, standing, forward input, not grounded and non-positive vertical
 * speed, then calls CanEnterAsFalling. That method ray-probes a wall at hand height, checks its
 * angle and finds the ledge top above the hit. It then snaps the character against the wall at
 * ledge height and records a free hang with the motor's axes as targets. OnEnter blocks input and
 * starts the cross-fade, and CanSelfExit hands over to Idle at once.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsClimbEnterAsFallingHelper
    {
        /// <summary>
        /// As in the drop entry, params are reset on every call and the motor is moved before true
        /// is returned.
        /// </summary>
        public static bool CanEnterAsFalling(YuKiMotor motor, YuLsClimbConfig config, YuLsClimbParams p)
        {
            p.ResetParams();

            // 벽면 판정
            if (!TryHitWallInFront(motor, config, out var wallHit))
                return YuLsClimbHelper.Fail(p);

            // 벽면 각도 제한
            if (!YuLsClimbHelper.CheckWallNormalAngleLimit(motor, config, wallHit.normal))
                return YuLsClimbHelper.Fail(p);

            // 벽면 기준 Ledge Up 판정
            if (!TryHitLedgeOnTopWall(motor, config, wallHit, out var ledgeHit))
                return YuLsClimbHelper.Fail(p);

            // 벽면 기준 Ledge Snap
            SnapToWallLedge(motor, config, wallHit, ledgeHit);

            // Free Hang 고정
            p.SetHangType(GetHangTypeForEnterAsFalling(motor, config, p));

            // The targets are read from the motor after the snap call, not computed from the wall.
            p.TargetCharacterForward = motor.CharacterForward;
            p.TargetCharacterUp = motor.CharacterUp;
            p.TargetCharacterRight = motor.CharacterRight;

            return true;
        }

        // ----------
        // 잡는 타입 동일
        // ----------

        private static YuLsClimbHangType GetHangTypeForEnterAsFalling(YuKiMotor motor, YuLsClimbConfig config, YuLsClimbParams p)
        {
            // The hang type is fixed whatever the geometry.
            return YuLsClimbHangType.FreeHang;
        }

        // ----------
        // SnapToWall이 언덕형 벽면에서
        // 단점
        // - 손목 끝이 벽면에 걸림 (config debuging으로 확인 가능)
        // - 문턱 높이가 예상보다 높게 Snap됨
        // 장점
        // - 단차가 있는 벽면에서 잡는지 여부가 확실하게 판단됨
        // ----------

        private static void SnapToWallLedge(YuKiMotor motor, YuLsClimbConfig config, RaycastHit wallHit, RaycastHit ledgeHit)
        {
            // Unlike the drop entry, the normal is added, so the point sits
            // enterAsFallingWallSnapOffset out from the wall face.
            var position = wallHit.point + wallHit.normal * config.enterAsFallingWallSnapOffset;
            var dy = ledgeHit.point.y - wallHit.point.y;
            // The character rises by the ledge's height above the wall hit plus
            // enterAsFallingSnapUpOffset. For example, y 5, wall hit 6.4, ledge 6.6 and offset 0.1
            // give 5.3.
            position.y = motor.TransientPosition.y + dy + config.enterAsFallingSnapUpOffset;

            var characterRotation = motor.TransientRotation;
            // Turned toward -wallHit.normal, so the character faces into the wall.
            YuLsHelper.RotateStep(ref characterRotation, motor.CharacterUp, -wallHit.normal, 0);

            motor.SetTransformPositionAndRotation(position, characterRotation, internalCall: true);
        }

        // ----------
        // CanEnterAsFalling
        // - 벽면 판정
        // - 벽면 각도 제한
        // - 벽면 시작점 판정
        // ----------

        #region CanEnterAsFalling
        
        private static bool TryHitWallInFront(YuKiMotor motor, YuLsClimbConfig config, out RaycastHit hit)
        {
            // Fails on a miss, or on a normal whose dot with CharacterUp exceeds 0.2 (within about
            // 78 degrees of up), which rejects upward-facing surfaces.
            if (!TaltaLorCustomCastHelper.RayCastNonAllocWithDebug(
                    origin: motor.TransientPosition +
                            motor.CharacterUp * config.enterAsFallingHandOffset + 
                            motor.CharacterForward * config.enterAsFallingForwardOffset,
                    direction: motor.CharacterForward,
                    distance: config.enterAsFallingDistance,
                    out hit,
                    motor.Capsule, Color.red, Color.green, config.debugDuration) ||
                Vector3.Dot(hit.normal, motor.CharacterUp) > 0.2f)
            {
                return false;
            }

            return true;
        }

        private static bool TryHitLedgeOnTopWall(YuKiMotor motor, YuLsClimbConfig config, RaycastHit wallHit, out RaycastHit hit)
        {
            // The ray starts 1.5 ledge sizes above the wall hit and half a size inside the wall,
            // then runs down 2 sizes. It therefore covers 1.5 sizes above to 0.5 below the hit
            // height; with size 0.2, that is 0.3 above to 0.1 below.
            if (TaltaLorCustomCastHelper.RayCastNonAllocWithDebug(
                    origin: wallHit.point +
                            Vector3.up * (config.enterAsFallingLedgeSize * 1.5f) - 
                            wallHit.normal * (config.enterAsFallingLedgeSize * 0.5f),
                    direction: Vector3.down, distance: config.enterAsFallingLedgeSize * 2,
                    out hit, // 스칼라 ledge 판정이 아닌 벡터 선분 형태로 확인하는 식
                    motor.Capsule, Color.red, Color.green, config.debugDuration))
            {
                return true;
            }

            // On a miss the out value is reset to default.
            hit = default;
            return false;
        }

        #endregion
    }

    // ==========
    // 상태 본체
    // ==========

    /// <summary>
    /// 떨어지면서 걸리기 상태.
    /// - 입력: 조건 매칭시 전방 이동입력 (상호작용키 X)
    /// - 자가 종료: 항상 Hang으로 넘어가므로 아무 시점에 종료해도 동일
    /// </summary>
    public class YuLsClimbEnterAsFallingState : IYuLsClimbState
    {
        private readonly YuLsClimbComponent _ctx;

        public YuLsClimbState Type => YuLsClimbState.EnterAsFalling;

        public YuLsClimbEnterAsFallingState(YuLsClimbComponent ctx) => _ctx = ctx;

        public bool OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
            // CanEnterAsFalling, which moves the character, is evaluated last, only after idle,
            // standing, forward input, airborne and not rising all hold.
            var isSatisfied =
                _ctx.Params.CurrentState == YuLsClimbState.Idle &&
                YuKimStanceMode.IsStanding(_ctx.Owner.MotorCharacter.MotorModule.locomotion.StanceMode) &&
                _ctx.Owner.MotorCharacter.MotorModule.input.CachedMotorInputStruct.CalcMoveInput.y > 0 &&
                !_ctx.Module.ground.IsGrounded && _ctx.Module.calc.CalculatedMotorStruct.VerticalSpeed <= 0 &&
                YuLsClimbEnterAsFallingHelper.CanEnterAsFalling(_ctx.Motor, _ctx.Config, _ctx.Params);

            if (isSatisfied)
                stopNextInputHandlers = true;

            return isSatisfied;
        }

        public void OnEnter()
        {
            // Input is blocked for 0.5 as soon as the state is entered.
            _ctx.SetInputBlockTimer(0.5f);
            _ctx.EnterState();

            YuLsClimbAnimHelper.CrossFade(_ctx.Animator, _ctx.Params);
        }

        public void Tick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers)
        {
        }

        public bool CanSelfExit(out YuLsClimbState next)
        {
            next = YuLsClimbState.Idle;
            return true;
        }

        public void OnExit()
        {
        }
    }
}
