/*
 * Holds a character's motor and its nine components and gates motor updates. Constructor stores
 * the motor and registers this module on it as CharacterMotor. It then constructs each component
 * with a reference back to the module and adds each result as a child. IsMotorAllowed is an
 * AndExpression that other code extends, such as the ragdoll controller. While it evaluates false,
 * the rotation and velocity updates return before reaching the base class.
 */
using Atomic.Elements;
using UnityEngine;
using System;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    [Serializable]
    public sealed class YuKimModule : YuKimBaseCharacter
    {
        public YuKiMotor Motor { get; private set; }
        /// <summary>
        /// Evaluates the expression on every read; the result is not cached.
        /// </summary>
        public bool IsMotorAllowedAsValue => IsMotorAllowed.Invoke();

        ///==================================================================================================================================
        // Modules
        ///==================================================================================================================================
        public YuKimLocomotionComponent locomotion;
        public YuKimEventsComponent events;
        public YuKimInputComponent input;
        public YuKimCalcComponent calc;
        public YuKimExternalComponent external;
        public YuKimCollisionComponent collision;
        public YuKimGroundComponent ground;
        public YuKimSwimComponent swim;
        public YuKimNoClipComponent noClip;

        //=================================================================================================================
        // Masters
        //=================================================================================================================
        public readonly IExpression<bool> IsMotorAllowed = new AndExpression(4);

        /// <summary>
        /// Components are constructed and added as children in the order listed here.
        /// </summary>
        public void Constructor(YuKiMotor yuKiMotor)
        {
            Motor = yuKiMotor;
            Motor.CharacterMotor = this;
            MotorCharacterChildrenAdd(locomotion.Constructor(this));
            MotorCharacterChildrenAdd(input.Constructor(this));
            MotorCharacterChildrenAdd(calc.Constructor(this));
            MotorCharacterChildrenAdd(events.Constructor(this));
            MotorCharacterChildrenAdd(external.Constructor(this));
            MotorCharacterChildrenAdd(collision.Constructor(this));
            MotorCharacterChildrenAdd(ground.Constructor(this));
            MotorCharacterChildrenAdd(swim.Constructor(this));
            MotorCharacterChildrenAdd(noClip.Constructor(this));
        }

        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            // Returning early leaves currentRotation as it was passed in, so the character keeps
            // its current facing.
            if (!IsMotorAllowed.Invoke()) return;
            base.UpdateRotation(ref currentRotation, deltaTime);
        }

        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            if (!IsMotorAllowed.Invoke()) return;
            base.UpdateVelocity(ref currentVelocity, deltaTime);
        }

        /// <summary>
        /// calc runs after the base update so that its figures reflect the result of this step.
        /// </summary>
        public override void AfterCharacterUpdate(float deltaTime)
        {
            base.AfterCharacterUpdate(deltaTime);
            calc.CalcAfterCharacterUpdate(deltaTime);
        }
    }
}
