/*
 * Builds and tears down a physics ragdoll for a humanoid Animator. A rebuild clears any previous
 * ragdoll, creates physics through the stick-man factory, adds auto-disappear and binder
 * components, and points every binder back at this object. Non-humanoid rigs are left untouched by
 * both rebuild and clear.
 */
using UnityEngine;
using Solbetor.Core;


namespace Solbetor.Common;

public class TaltaLorAnimatorRagdoll : TaltaLorAnimatorRagdollBase
{
    public TaltaLorAnimatorRagdoll(TaltaLorAnimatorDispatcherBase animatorDispatcherBase) : base(animatorDispatcherBase)
    {
    }

    public override void RagdollClear()
    {
        if (Animator.isHuman == false) return;

        DelComponentsFromAllOfType(typeof(TaltaLorPhysicsAutoDisappear), typeof(TaltaLorAnimatorRagdollBinder));

        base.RagdollClear();
    }

    /// <summary>
    /// When a requested force ends, every auto-disappear component under the animator is activated.
    /// </summary>
    protected override void OnForceRequestedEnd(Rigidbody target)
    {
        Animator.gameObject.ExtForEachInChildren<TaltaLorPhysicsAutoDisappear>(
            pad => { pad.DisappearActivate(); });
    }

    public override void RagdollHumanReBuild()
    {
        if (Animator.isHuman == false) return;

        RagdollClear();

        YoCoHumanStickManRagdollFactory.CreatePhysics(Animator);

        AddComponentsToAllOfType(typeof(TaltaLorPhysicsAutoDisappear), typeof(TaltaLorAnimatorRagdollBinder));

        Animator.gameObject.ExtForEachInChildren<TaltaLorAnimatorRagdollBinder>(
            arb => { arb.AnimatorRagdoll = this; });

        // Success is flagged only when a root ragdoll exists.
        if (RootRagdoll)
        {
            RootRagdoll.RagdollBuildSuccess = true;
        }
    }
}
