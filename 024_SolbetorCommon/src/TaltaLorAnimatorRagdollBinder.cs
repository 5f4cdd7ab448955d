/*
 * Connects the disappear flow to the ragdoll. When disappearing begins, the bodies freeze and
 * animation resumes after twice Disappear.lifeTime, for example 6 seconds for a lifetime of 3.
 * AnimatorRagdoll must be set before then.
 */
using UnityEngine;

namespace Solbetor.Common
{
    public sealed class TaltaLorAnimatorRagdollBinder : TaltaLorPhysicsAuthDisappearBinder
    {
        public TaltaLorAnimatorRagdoll AnimatorRagdoll { get; set; }
        protected override void DisappearEnd()
        {
        }

        protected override void DisappearBeginAfterStoppedOrLifetime()
        {
            AnimatorRagdoll.DisableRagdollTimer(Disappear.lifeTime*2);
        }
    }
}
