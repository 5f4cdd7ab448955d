/*
 * Switches a character between animation and physics ragdoll. Enabling turns the Animator off,
 * makes the child Rigidbodies dynamic from rest and switches their colliders on; disabling
 * reverses each step. Whether the ragdoll is active is read directly from Animator.enabled, so any
 * other code toggling the Animator changes that answer. A countdown can hand control back to
 * animation, but it only advances when the owner calls Tick. While subscribed through Enable, a
 * force request from the root ragdoll switches physics on, pushes the nearest body and passes that
 * body to the subclass hook.
 */
using UnityEngine;
using Solbetor.Common.Module;
using Solbetor.Core;

namespace Solbetor.Common
{
    public abstract class TaltaLorAnimatorRagdollBase
    {
        protected readonly Animator Animator;
        protected readonly TaltaLorRootRagdoll RootRagdoll;

        /// <summary>
        /// Tick does nothing while this is false. Calling RagdollEnable without a timer clears it,
        /// which cancels any pending timed return.
        /// </summary>
        private bool _disableRagdollTimerEnabled;
        private readonly TaltaLorCountDown _returnBackTimer = new TaltaLorCountDown(0f);

        protected TaltaLorAnimatorRagdollBase(TaltaLorAnimatorDispatcherBase animatorDispatcherBase)
        {
            Animator = animatorDispatcherBase.GetAnimator();
            // May be null, so every use below is guarded.
            RootRagdoll = animatorDispatcherBase.GetRootRagdoll();
        }

        protected void AddComponentsToAllOfType(params System.Type[] componentsToAdd)
            => Animator.gameObject.ExtAddComponentsToAllOfType<Rigidbody>(componentsToAdd);

        protected void DelComponentsFromAllOfType(params System.Type[] componentsToDel)
            => Animator.gameObject.ExtDelComponentsFromAllOfType<Rigidbody>(componentsToDel);

        public virtual void RagdollClear()
            => YoCoHumanStickManRagdollFactory.RemovePhysics(Animator);

        private bool IsRagdollEnabled()
            => !Animator.enabled;

        public void RagdollEnable()
        {
            _disableRagdollTimerEnabled = false;
            
            Animator.enabled = false;
            if (RootRagdoll)
            {
                // Keeps the root collider opposite to the physics bodies: off while the ragdoll
                // runs, on while animating.
                RootRagdoll.RootCollider.enabled = Animator.enabled;
            }

            Animator.gameObject.ExtForEachInChildren<Collider>(col => col.enabled = true, includeMine: true);
            Animator.gameObject.ExtForEachInChildren<Rigidbody>(rb =>
            {
                rb.isKinematic = false;
                // Velocities are zeroed so the bodies start from rest instead of carrying speed
                // from earlier simulation.
                rb.linearVelocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
            }, includeMine: true);

            if (RootRagdoll)
            {
                RootRagdoll.RagdollEnabled();
            }
        }

        /// <summary>
        /// For example, returnBackTimer 5 keeps physics on for five seconds of Tick time, after
        /// which RagdollDisable runs.
        /// </summary>
        public void RagdollEnable(float returnBackTimer)
        {
            RagdollEnable();
            _returnBackTimer.SetDuration(returnBackTimer);
            _returnBackTimer.Reset();
            _disableRagdollTimerEnabled = true;
        }

        public void RagdollDisable()
        {
            Animator.gameObject.ExtForEachInChildren<Rigidbody>(rb =>
            {
                rb.isKinematic = true;
            }, includeMine: true);
            Animator.gameObject.ExtForEachInChildren<Collider>(col => col.enabled = false, includeMine: true);

            Animator.enabled = true;
            if (RootRagdoll)
            {
                RootRagdoll.RootCollider.enabled = Animator.enabled;
            }

            _disableRagdollTimerEnabled = false;

            if (RootRagdoll)
            {
                RootRagdoll.RagdollDisabled();
            }
        }

        /// <summary>
        /// Freezes the bodies in place but leaves the Animator off, so the pose holds until the
        /// timer ends and RagdollDisable hands control back. It is ignored while a countdown is
        /// already running, so repeated calls never extend it.
        /// </summary>
        public void DisableRagdollTimer(float timer)
        {
            if (_disableRagdollTimerEnabled) return;

            Animator.gameObject.ExtForEachInChildren<Rigidbody>(rb =>
            {
                rb.isKinematic = true;
            }, includeMine: true);
            Animator.gameObject.ExtForEachInChildren<Collider>(col => col.enabled = false, includeMine: true);

            _returnBackTimer.SetDuration(timer);
            _returnBackTimer.Reset();
            _disableRagdollTimerEnabled = true;
        }

        /// <summary>
        /// Must be paired with Disable. Calling it twice without Disable subscribes twice, and each
        /// request is then handled twice.
        /// </summary>
        public void Enable()
        {
            if (RootRagdoll)
            {
                RootRagdoll.OnForceRequested += OnForceRequested;
            }
        }

        private void OnForceRequested(Vector3 hitPoint, TaltaLorWeaponConfigArgs configArgs)
        {
            if (IsRagdollEnabled()) return; //활성화 상태에서는 Force 불필요
            // Only the rigidbody nearest to the hit point is pushed. If none is found, the ragdoll
            // stays off.
            var closestRigidbody = Animator.gameObject.ExtFindClosestRigidbody(hitPoint);
            if (closestRigidbody)
            {
                // Enabled first so the bodies are dynamic and at rest before ExtAddForcible acts
                // on the chosen one.
                RagdollEnable();
                closestRigidbody.ExtAddForcible(hitPoint, configArgs);

                OnForceRequestedEnd(closestRigidbody);
            }
        }

        protected abstract void OnForceRequestedEnd(Rigidbody target);

        public void Disable()
        {
            if (RootRagdoll)
            {
                RootRagdoll.OnForceRequested -= OnForceRequested;
            }
        }

        public void Tick(float deltaTime)
        {
            if (!_disableRagdollTimerEnabled) return;
            
            _returnBackTimer.Tick(deltaTime);
            if (_returnBackTimer.IsCompleted())
            {
                RagdollDisable();
            }
        }

        public abstract void RagdollHumanReBuild();
    }
}
