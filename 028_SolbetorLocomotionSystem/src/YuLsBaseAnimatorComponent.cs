/*
 * Gives locomotion animator components one base that ties an owner character, a composite of
 * animator children and the owner's motor input pipeline together. Constructor must run first: it
 * stores the owner, through which Motor and Animator read, and adds the component to the motor
 * module's input handlers. Children are kept in the animator composite and, when they also have a
 * lifetime cycle, in the lifetime children too. AnimatorMove and AnimatorIK pass straight through
 * to the composite.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;
using Solbetor.Locomotion.System.V1;

namespace Solbetor.Locomotion.System
{
    [global::System.Serializable]
    public abstract class YuLsBaseAnimatorComponent : TaltaLorLifetimeCycle, ITaltaLorAnimatorCycle, IYuKimInputHandler
    {
        /// <summary>
        /// Holds the animator children; AnimatorCycleChildren exposes its list read-only.
        /// </summary>
        private readonly TaltaLorAnimatorCycleComposite _composite = new TaltaLorAnimatorCycleComposite();
        private YuLsAnimatorCharacter _owner;
        public IReadOnlyList<ITaltaLorAnimatorCycle> AnimatorCycleChildren => _composite.Children;
        public YuLsAnimatorCharacter Owner => _owner;
        public YuKiMotor Motor => Owner.MotorCharacter.Motor;
        public Animator Animator => Owner.Animator;

        public virtual ITaltaLorAnimatorCycle Constructor(YuLsAnimatorCharacter owner)
        {
            _owner = owner;
            Owner.MotorCharacter.MotorModule.input.InputHandlers.Add(this);
            return this;
        }

        public void AnimatorChildrenAdd(ITaltaLorAnimatorCycle child)
        {
            if (child is ITaltaLorLifetimeCycle c) LifetimeCycleChildrenAdd(c);
            _composite.Add(child);
        }

        public void AnimatorChildrenInsert(int index, ITaltaLorAnimatorCycle child)
        {
            if (child is ITaltaLorLifetimeCycle c) LifetimeCycleChildrenInsert(index, c);
            _composite.Insert(index, child);
        }

        public void AnimatorChildrenRemove(ITaltaLorAnimatorCycle child)
        {
            if (child is ITaltaLorLifetimeCycle c) LifetimeCycleChildrenRemove(c);
            _composite.Remove(child);
        }

        public virtual void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot)
        {
            _composite.AnimatorMove(deltaPos, deltaRot);
        }

        public virtual void AnimatorIK(int layer)
        {
            _composite.AnimatorIK(layer);
        }

        /// <summary>
        /// Empty by default, so a component that does not override it leaves the cached motor
        /// inputs and the stop flag untouched.
        /// </summary>
        public virtual void OnInputHandler(ref YuKimMotorInputs cachedMotorInput, ref bool stopNextInputHandlers)
        {
        }
    }
}
