/*
 * Base state machine behaviour that keeps a per-Animator registry of state-info listeners and
 * exposes enter and exit events that carry tag lists. The registry is static, so a listener added
 * through any instance is seen by every derived behaviour on the same animator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorAnimatorTagBase : StateMachineBehaviour
    {
        public delegate void OnStateTrigger(List<string> tags);

        public event OnStateTrigger OnAnimatorTagStateEnter;
        public event OnStateTrigger OnAnimatorTagStateExit;
        
        /// <summary>
        /// Shared by all instances; an animator's entry is only dropped once its last listener is
        /// removed.
        /// </summary>
        private static readonly Dictionary<Animator, List<TaltaLorAnimatorStateInfos>> StateInfosByAnimator = new Dictionary<Animator, List<TaltaLorAnimatorStateInfos>>();
        
        public virtual void AddStateInfoListener(Animator animator, TaltaLorAnimatorStateInfos stateInfo)
        {
            if (!StateInfosByAnimator.TryGetValue(animator, out var list))
            {
                list = new List<TaltaLorAnimatorStateInfos>();
                StateInfosByAnimator.Add(animator, list);

            }

            // Adding the same listener twice still leaves a single entry.
            if (!list.Contains(stateInfo))
            {
                list.Add(stateInfo);
            }
        }

        public virtual void RemoveStateInfoListener(Animator animator, TaltaLorAnimatorStateInfos stateInfo)
        {
            if (!StateInfosByAnimator.TryGetValue(animator, out var list))
            {
                return;
            }
            
            list.Remove(stateInfo);
            // Removing the emptied list makes GetStateInfos return null for this animator again.
            if (list.Count == 0)
            {
                StateInfosByAnimator.Remove(animator);
            }
        }
        
        protected List<TaltaLorAnimatorStateInfos> GetStateInfos(Animator animator)
        {
            return StateInfosByAnimator.TryGetValue(animator, out var list) ? list : null;
        }

        protected virtual void OnStateEnterEvent(List<string> tags)
        {
            OnAnimatorTagStateEnter?.Invoke(tags);
        }
        
        protected virtual void OnStateExitEvent(List<string> tags)
        {
            OnAnimatorTagStateExit?.Invoke(tags);
        }
    }
}
