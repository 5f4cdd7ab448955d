using UnityEngine;
using Solbetor.Core;


namespace Solbetor.Kinematic.Motor
{
    [System.Serializable]
    public sealed class YuKimInputComponent : YuKimBaseComponent
    {
        /// <summary>
        /// All conditions added here must hold, so any single one can block input.
        /// </summary>
        public readonly Atomic.Elements.IExpression<bool> IsInputAllowed = new Atomic.Elements.AndExpression(4);
        public System.Collections.Generic.List<IYuKimInputHandler> InputHandlers = new();

        public Atomic.Elements.IRequest<Vector3> InputMoveRequest = new Atomic.Elements.Request<Vector3>();
        public Atomic.Elements.IRequest<Vector3> InputRotateRequest = new Atomic.Elements.Request<Vector3>();


        /// <summary>
        /// NOTE :
        /// 입력이 허용됐는지를 조회하는 값입니다.
        /// CAUTION
        /// 이 값은 GROUND 로직에서 사용합니다.
        /// </summary>
        public bool IsInputAllowedAsValue => this.IsInputAllowed.Invoke();

        /// <summary>
        /// NOTE :
        /// 캐릭터가 컨트롤 할 수 있도록 입력합니다.
        /// </summary>
        /// <param name="moveDirection"></param>
        /// <param name="rotateDirection"></param>
        private void InputMoveCommandAction(Vector3 moveDirection, Vector3 rotateDirection)
        {
            // The rotation request is set before the move request, matching the order in which
            // ground rotation and velocity updates run.
            this.InputRotateRequest.Invoke(rotateDirection);
            this.InputMoveRequest.Invoke(moveDirection);
        }

        [System.NonSerialized] public YuKimMotorInputs CachedMotorInputStruct;

        /// <summary>
        /// NOTE : 모션의 인풋 구조체에 입력값을 보냅니다.
        /// </summary>
        /// <param name="motorInputStruct"></param>
        /// <param name="deltaTime"></param>
        public void SetMotorInputInUpdate(ref YuKimMotorInputs motorInputStruct, float deltaTime)
        {
            // With input blocked, a default struct is still applied, so every component receives
            // cleared inputs rather than keeping the last frame's keys.
            if (this.IsInputAllowed.Invoke() == false)
            {
                CachedMotorInputStruct = default;
                InputCalcApply(in CachedMotorInputStruct);
                return;
            }

            CachedMotorInputStruct = motorInputStruct;
            var calcLocalInputMove = CalcLocalInputMove(motorInputStruct.MoveDirection,
                motorInputStruct.RotateDirection);
            // Stored quantized because locomotion reads exact values such as y >= 1 and x == 0 to
            // allow sprinting.
            CachedMotorInputStruct.CalcMoveInput = calcLocalInputMove.ExtQuantized(0.5f);
            // Stops the handler loop at the first handler that claims a motion condition, so later
            // handlers cannot override its trigger.
            var hasMotionCondition = false; // NOTE : 모션 트리거가 씹히는 문제를 방지

            // 핸들러 처리
            for (int i = 0, ni = this.InputHandlers.Count; i < ni && hasMotionCondition == false; i++)
            {
                var inputHandler = this.InputHandlers[i];
                inputHandler.OnInputHandler(ref CachedMotorInputStruct, ref hasMotionCondition);
            }

            InputCalcApply(in CachedMotorInputStruct);
        }

        /// <summary>
        /// NOTE : 2D 로코모션의 값 전송
        /// </summary>
        Vector2 CalcLocalInputMove(Vector3 moveDirection, Vector3 rotateDirection)
        {
            // 회전하지 않는다면, moveDirection 으로 이전합니다.
            if (Owner.ground.rotation.RotationMode == YuKimRotationMode.VelocityDirection)
                rotateDirection = moveDirection;

            // With no usable facing, the character's forward is used so the normalize below never
            // acts on a zero vector.
            if (rotateDirection.sqrMagnitude < 0.0001f)
                rotateDirection = Owner.Motor.CharacterForward;

            // 회전 기준 forward
            Vector3 dirForward =
                Vector3.ProjectOnPlane(rotateDirection, Vector3.up).normalized;

            // 회전 기준 right (수학적으로 정확한 순서)
            Vector3 dirRight = Vector3.Cross(Vector3.up, dirForward);

            // 로컬 입력 계산
            float ver = Vector3.Dot(moveDirection, dirForward);

            // Returns (right, forward) relative to the facing. Example: moving along the facing
            // with length 1 gives (0, 1).
            return new Vector2(
                Vector3.Dot(moveDirection, dirRight),
                ver
            );
        }

        public YuKimGaitMode InputCalcGaitMode(in YuKimMotorInputs input)
        {
            // Walking takes priority, so holding walk and sprint together gives Walking.
            if (input.IsWalking)
                return YuKimGaitMode.Walking;

            if (input.IsSprinting)
                return YuKimGaitMode.Sprinting;

            return YuKimGaitMode.Running;
        }

        /// <summary>
        /// NOTE :
        /// 각각의 컴포넌트에 입력을 보냅니다.
        /// CAUTION :
        /// 결합을 줄이기 위해서 입력 데이터만 전송하도록 합니다.
        ///
        /// 예시
        /// - locomotion.SetDesiredGaitMode(isSprint? Sprint : Run);
        /// - crouch.SetCrouchInput(crouchKeyDown, crouchKeyUp);
        ///
        /// </summary>
        /// <param name="cachedInput"></param>
        void InputCalcApply(in YuKimMotorInputs cachedInput)
        {
            // 회전
            Owner.ground.rotation.SetChangeRotationMode(cachedInput.IsChangeRotationMode);
            // Every subsystem gets this frame's input, even when its stance is not active; each
            // one decides whether to use it.
            Owner.ground.rotation.SetAim(cachedInput.IsAiming);

            // 로코모션 분류
            Owner.locomotion.SetDesiredGaitMode(InputCalcGaitMode(in cachedInput));

            // 로코모션 방향
            InputMoveCommandAction(cachedInput.MoveDirection, cachedInput.RotateDirection);

            // 크라우치
            Owner.ground.crouch.SetCrouchInput(cachedInput.IsCrouchKeyDown, cachedInput.IsCrouchKeyUp);

            // 점프
            Owner.ground.jump.SetJumpInput(cachedInput.IsJump);

            // 수영
            Owner.swim.SetInput(cachedInput.IsVerticalUpHold, cachedInput.IsVerticalDownHold);

            // 노클립(디버그용도)
            Owner.noClip.SetInput(cachedInput.IsNoClip, cachedInput.IsVerticalUpHold, cachedInput.IsVerticalDownHold);
        }
    }
}
