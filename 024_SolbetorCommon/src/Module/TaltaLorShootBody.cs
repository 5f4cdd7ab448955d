/*
 * Turns the character's head and body toward the aim target during each animator IK pass. It
 * subscribes in Start and unsubscribes in OnDestroy, and it skips the pass while its own object is
 * inactive.
 */
using Atomic.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public class TaltaLorShootBody : TaltaLorAnimatorDispatcherResolveInParents
    {
        public TaltaLorShootAimTarget aimTarget;
        [Range(0, 1)] public float lookWeight = 1f;
        protected void Start()
        {
            AnimatorDispatcher.OnAnimatorIKPass += AnimatorDispatcherOnOnAnimatorIKPass;
        }

        protected void OnDestroy()
        {
            if (AnimatorDispatcher != null)
            {
                AnimatorDispatcher.OnAnimatorIKPass -= AnimatorDispatcherOnOnAnimatorIKPass;
            }
        }
        
        private void AnimatorDispatcherOnOnAnimatorIKPass(int layerIndex)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            // Body 0.2, head 0.8, eyes 1, clamp 0.5: the head does most of the turning, and
            // lookWeight scales all of it.
            AnimatorDispatcher.GetAnimator().SetLookAtWeight(lookWeight, 0.2f, 0.8f, 1f, 0.5f);
            AnimatorDispatcher.GetAnimator().SetLookAtPosition(aimTarget.transform.position);
        }
    }
}
