/*
 * State machine behaviour that attaches tag strings to an animator state. On enter, it adds every
 * tag for its layer to each state-info listener registered for that animator. Each update pushes
 * the normalized time and path hash to those listeners. On exit, it removes the tags again. Enter
 * and exit also raise the base class events with the tags.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorAnimatorTag : TaltaLorAnimatorTagBase
    {
        /// <summary>
        /// Empty by default; an untagged state still forwards updates and still raises both events.
        /// </summary>
        public string[] tags = new string[0];
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            
            var stateInfos = this.GetStateInfos(animator);
            // This is null when no listener has registered for this animator, and then only the
            // event fires.
            if (stateInfos != null)
            {
                for(int i = 0; i < this.tags.Length; i++)
                {
                    for (int j = 0; j < stateInfos.Count; j++)
                    {
                        stateInfos[j].AddStateInfo(this.tags[i], layerIndex);
                    }
                }
            }
            
            this.OnStateEnterEvent(this.tags.ExtToList());
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            var stateInfos = this.GetStateInfos(animator);
            if (stateInfos != null)
            {
                for (int i = 0; i < stateInfos.Count; i++)
                {
                    stateInfos[i].UpdateStateInfo(layerIndex, stateInfo.normalizedTime, stateInfo.fullPathHash);
                }
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Tags are removed before the base exit runs and before the exit event, so exit
            // handlers already see them gone from the listeners.
            var stateInfos = this.GetStateInfos(animator);
            if (stateInfos != null)
            {
                for(int i = 0; i < this.tags.Length; i++)
                {
                    for (int j = 0; j < stateInfos.Count; j++)
                    {
                        stateInfos[j].RemoveStateInfo(this.tags[i], layerIndex);
                    }
                }
            }
            
            base.OnStateExit(animator, stateInfo, layerIndex);
            this.OnStateExitEvent(this.tags.ExtToList());
        }
    }
}
