using System;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Ledge climb part: an input handler that runs the climb FSM. Its timers act only inside the
    /// climb part: a blocked jump is cleared from the input, blocked input stops the locomotion.
    /// </summary>
    [Serializable]
    public class YuLsClimbComponent : YuLsBaseAnimatorComponent
    {
        [TaltaLorInlineScriptableObject(false)]
        public YuLsClimbConfig climbConfig;

        private float _jumpBlockTimer;
        private float _inputBlockTimer;

        public YuLsClimbConfig Config => climbConfig;
        public YuKimModule Module => Owner.MotorCharacter.MotorModule;
        public TaltaLorAnimSequencer AnimSequencer => Owner.AnimSequencer;
        public YuLsClimbParams Params { get; } = new YuLsClimbParams();
        public YuLsClimbFsm Fsm { get; } = new YuLsClimbFsm();
        public YuLsClimbLocomotion Locomotion { get; } = new YuLsClimbLocomotion();
        public bool IsInputBlocked => _inputBlockTimer > 0f;

        public override ITaltaLorAnimatorCycle Constructor(YuLsAnimatorCharacter owner)
        {
            var cycle = base.Constructor(owner);
            Fsm.Constructor(this);
            Locomotion.Constructor(this);
            return cycle;
        }

        public void SetJumpBlockTimer(float seconds) => _jumpBlockTimer = seconds;

        public void SetInputBlockTimer(float seconds) => _inputBlockTimer = seconds;

        /// <summary>
        /// Climbing stance, stopped, no ground snapping: the motor only moves by root motion.
        /// </summary>
        public void EnterState()
        {
            Module.locomotion.NewStanceMode(YuLsStanceMode.Climbing);
            Motor.BaseVelocity = Vector3.zero;
            Motor.SetMotorGroundingEnabled(false);
        }

        public void ExitState()
        {
            Motor.SetMotorGroundingEnabled(true);
            Module.locomotion.NewStanceMode(YuKimStanceMode.Standing);
            Fsm.OnExit();
            Params.SetCurrentState(YuLsClimbState.Idle);
            Params.ResetParams();
        }

        public override void Tick(float deltaTime)
        {
            _jumpBlockTimer = Mathf.Max(0f, _jumpBlockTimer - deltaTime);
            _inputBlockTimer = Mathf.Max(0f, _inputBlockTimer - deltaTime);
            base.Tick(deltaTime);
        }

        public override void OnInputHandler(ref YuKimMotorInputs cachedMotorInput, ref bool stopNextInputHandlers)
        {
            if (_jumpBlockTimer > 0f) cachedMotorInput.IsJump = false;
            Fsm.OnInputHandler(ref cachedMotorInput, ref stopNextInputHandlers);
        }

        /// <summary>
        /// Every part receives every root motion, so it is taken only while climbing.
        /// </summary>
        public override void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot)
        {
            if (!Module.locomotion.StanceMode.IsClimbing()) return;
            YuLsClimbRootMotionHelper.AnimatorMove(Motor, Params, deltaPos, deltaRot);
        }
    }
}
