/*
 * State machine behaviour that writes animator callbacks to the Unity console for debugging. Each
 * callback, in its plain form and its AnimatorControllerPlayable form, checks one inspector
 * toggle. If the toggle is set, it logs the animator name, layer, state short name hash, a name
 * looked up from that hash, the full path hash and the normalized time. The state machine
 * callbacks log only the path hash. The animator is passed as the log context, so selecting an
 * entry in the console highlights its object.
 */
using UnityEngine;
using UnityEngine.Animations;

namespace Solbetor.Core
{
    public sealed class TaltaLorDebugStateMachineBehaviour : StateMachineBehaviour
    {
        /// <summary>
        /// Fixed tag at the start of every message, so the console search can filter these lines
        /// out.
        /// </summary>
        private const string LogPrefix = "[AnimatorDebug]";

        /// <summary>
        /// Enter and exit logging are on by default because those callbacks fire only once per
        /// state change.
        /// </summary>
        [Header("State")]
        public bool logStateEnter = true;
        public bool logStateExit  = true;

        /// <summary>
        /// These toggles cover entering and leaving a sub-state machine, which Unity reports with a
        /// path hash but no layer or state info.
        /// </summary>
        [Header("State Machine")]
        public bool logStateMachineEnter = true;
        public bool logStateMachineExit  = true;

        /// <summary>
        /// Off by default because these callbacks run every frame while a state is active and would
        /// flood the console.
        /// </summary>
        [Header("Per Frame")]
        public bool logStateUpdate = false;
        public bool logStateMove   = false;
        /// <summary>
        /// Unity calls OnStateIK only for layers with an IK pass enabled, so this toggle can log
        /// nothing on other layers.
        /// </summary>
        public bool logStateIK     = false;

        // =========================
        // Animator States
        // =========================

        public override void OnStateEnter(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex)
        {
            // Checking the toggle first means a disabled callback never builds the message string.
            if (!this.logStateEnter)
                return;

            // F3 keeps three decimals, so a normalized time of 1.23456 prints as 1.235; the
            // integer part counts completed loops of the state.
            Debug.Log(
                $"{LogPrefix} OnStateEnter | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// Same fields as on enter, logged every frame the state runs; the normalized time then
        /// shows playback progress over time.
        /// </summary>
        public override void OnStateUpdate(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex)
        {
            if (!this.logStateUpdate)
                return;

            
                Debug.Log(
                    $"{LogPrefix} OnStateUpdate | " +
                    $"Animator: {animator.name} | " +
                    $"Layer: {layerIndex} | " +
                    $"State: {stateInfo.shortNameHash} | " +
                    $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                    $"Path: {stateInfo.fullPathHash} | " +
                    $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                    animator);

            
        }

        /// <summary>
        /// The normalized time here is taken as the state is left, which shows how far it had
        /// played before the transition.
        /// </summary>
        public override void OnStateExit(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex)
        {
            if (!this.logStateExit)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateExit | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// Gated separately from updates, so the root motion callback can be traced on its own.
        /// </summary>
        public override void OnStateMove(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex)
        {
            if (!this.logStateMove)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateMove | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// Per-frame like OnStateUpdate, but it only fires on IK-enabled layers.
        /// </summary>
        public override void OnStateIK(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex)
        {
            if (!this.logStateIK)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateIK | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        // =========================
        // State Machine
        // =========================

        public override void OnStateMachineEnter(
            Animator animator,
            int stateMachinePathHash)
        {
            // The sub-state machine callbacks use their own toggle, separate from the per-state
            // enter toggle.
            if (!this.logStateMachineEnter)
                return;

            // No layer or state info reaches this callback, so only the animator and the sub-state
            // machine path hash are logged.
            Debug.Log(
                $"{LogPrefix} OnStateMachineEnter | " +
                $"Animator: {animator.name} | " +
                $"StateMachinePathHash: {stateMachinePathHash}",
                animator);
        }

        public override void OnStateMachineExit(
            Animator animator,
            int stateMachinePathHash)
        {
            // Independent of logStateExit, so leaving a sub-state machine can be logged without
            // logging every state exit.
            if (!this.logStateMachineExit)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateMachineExit | " +
                $"Animator: {animator.name} | " +
                $"StateMachinePathHash: {stateMachinePathHash}",
                animator);
        }

        // =========================
        // Playable
        // =========================

        public override void OnStateEnter(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex,
            AnimatorControllerPlayable controller)
        {
            // Each Playable overload shares its toggle with the plain overload, so one switch
            // controls both, and the messages differ only by the (Playable) marker.
            if (!this.logStateEnter)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateEnter(Playable) | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// The controller argument is not logged, so this output matches the plain update apart
        /// from the marker.
        /// </summary>
        public override void OnStateUpdate(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex,
            AnimatorControllerPlayable controller)
        {
            if (!this.logStateUpdate)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateUpdate(Playable) | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// Gated by logStateExit, the same toggle as the plain exit.
        /// </summary>
        public override void OnStateExit(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex,
            AnimatorControllerPlayable controller)
        {
            if (!this.logStateExit)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateExit(Playable) | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// Gated by logStateMove, the same toggle as the plain move callback.
        /// </summary>
        public override void OnStateMove(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex,
            AnimatorControllerPlayable controller)
        {
            if (!this.logStateMove)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateMove(Playable) | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// Gated by logStateIK, the same toggle as the plain IK callback.
        /// </summary>
        public override void OnStateIK(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex,
            AnimatorControllerPlayable controller)
        {
            if (!this.logStateIK)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateIK(Playable) | " +
                $"Animator: {animator.name} | " +
                $"Layer: {layerIndex} | " +
                $"State: {stateInfo.shortNameHash} | " +
                $"StateName: {TaltaLorAnimStateRegistry.GetName(stateInfo.shortNameHash)} | " +
                $"Path: {stateInfo.fullPathHash} | " +
                $"NormalizedTime: {stateInfo.normalizedTime:F3}",
                animator);
        }

        /// <summary>
        /// Logs only the path hash, as the plain sub-state machine enter does.
        /// </summary>
        public override void OnStateMachineEnter(
            Animator animator,
            int stateMachinePathHash,
            AnimatorControllerPlayable controller)
        {
            if (!this.logStateMachineEnter)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateMachineEnter(Playable) | " +
                $"Animator: {animator.name} | " +
                $"StateMachinePathHash: {stateMachinePathHash}",
                animator);
        }

        /// <summary>
        /// Gated by logStateMachineExit, the same toggle as the plain sub-state machine exit.
        /// </summary>
        public override void OnStateMachineExit(
            Animator animator,
            int stateMachinePathHash,
            AnimatorControllerPlayable controller)
        {
            if (!this.logStateMachineExit)
                return;

            Debug.Log(
                $"{LogPrefix} OnStateMachineExit(Playable) | " +
                $"Animator: {animator.name} | " +
                $"StateMachinePathHash: {stateMachinePathHash}",
                animator);
        }
    }
}
