/*
 * Pauses a YuKimCharacter's input and motor while the ragdoll runs. Awake adds one shared
 * condition, which reads _isAllowed, to both the input and the motor allow expressions.
 * RagdollStart clears that flag, zeroes the motor's base velocity so the old velocity does not
 * carry through, and raises OnRagdollStart. RagdollFinished sets the flag again and raises
 * OnRagdollFinish.
 */
using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    [RequireComponent(typeof(YuKimCharacter))]
    public class YuKimRagdollController : YuKiMotorRagdollController
    {
        private bool _isAllowed = true;
        private YuKimCharacter _kimCharacter;

        public Action OnRagdollStart;
        public Action OnRagdollFinish;

        protected override void Awake()
        {
            base.Awake();
            _kimCharacter = GetComponent<YuKimCharacter>();
            _kimCharacter.MotorModule.input.IsInputAllowed.Add(IsAllowed);
            _kimCharacter.MotorModule.IsMotorAllowed.Add(IsAllowed);
        }

        private bool IsAllowed() => _isAllowed;

        public override void RagdollStart()
        {
            base.RagdollStart();
            _isAllowed = false;
            _kimCharacter.Motor.BaseVelocity = Vector3.zero;
            OnRagdollStart?.Invoke();
        }

        public override void RagdollFinished()
        {
            base.RagdollFinished();
            _isAllowed = true;
            OnRagdollFinish?.Invoke();
        }
    }
}
