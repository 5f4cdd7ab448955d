/*
 * Routes Unity's animator callbacks for a character to a set of child animator handlers.
 * OnAnimatorMove and OnAnimatorIK call the virtual AnimatorMove and AnimatorIK, which pass
 * root-motion deltas and the IK layer on to the composite. Children that also implement the
 * lifetime interface are added, inserted and removed as lifetime children too.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;

namespace Solbetor.Locomotion.System
{
    public abstract class YuLsMonoAnimatorCharacter : TaltaLorMonoLifetimeCycle, ITaltaLorAnimatorCycle
    {
        public IReadOnlyList<ITaltaLorAnimatorCycle> AnimatorCycleChildren => _composite.Children;

        private readonly TaltaLorAnimatorCycleComposite _composite = new TaltaLorAnimatorCycleComposite();

        private Animator _animator;

        public Animator Animator => _animator;

        /// <summary>
        /// Overrides must call base so that the cached Animator is set before the animator
        /// callbacks read it.
        /// </summary>
        protected virtual void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Because this callback exists, Unity no longer applies root motion itself, so only the
        /// children can move the character.
        /// </summary>
        private void OnAnimatorMove()
        {
            var deltaPos = _animator.deltaPosition;
            var deltaRot = _animator.deltaRotation;

            AnimatorMove(deltaPos, deltaRot);
        }

        private void OnAnimatorIK(int layer)
        {
            AnimatorIK(layer);
        }

        public virtual void AnimatorMove(
            Vector3 deltaPos,
            Quaternion deltaRot)
        {
            _composite.AnimatorMove(deltaPos, deltaRot);
        }

        public virtual void AnimatorIK(int layer)
        {
            _composite.AnimatorIK(layer);
        }

        public void AnimatorChildrenAdd(ITaltaLorAnimatorCycle child)
        {
            if (child is ITaltaLorLifetimeCycle lifetimeCycle)
            {
                LifetimeCycleChildrenAdd(lifetimeCycle);
            }

            _composite.Add(child);
        }

        public void AnimatorChildrenInsert(
            int index,
            ITaltaLorAnimatorCycle child)
        {
            // The same index is passed unchanged to both the lifetime list and the composite.
            if (child is ITaltaLorLifetimeCycle lifetimeCycle)
            {
                LifetimeCycleChildrenInsert(index, lifetimeCycle);
            }

            _composite.Insert(index, child);
        }

        public void AnimatorChildrenRemove(
            ITaltaLorAnimatorCycle child)
        {
            if (child is ITaltaLorLifetimeCycle lifetimeCycle)
            {
                LifetimeCycleChildrenRemove(lifetimeCycle);
            }

            _composite.Remove(child);
        }
    }
}
