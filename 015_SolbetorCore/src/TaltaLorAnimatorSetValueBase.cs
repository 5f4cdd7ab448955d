/*
 * A state machine behaviour that writes one animator parameter on state entry, on exit, or both,
 * as the two flags choose. The values come from virtual getters, so a subclass can compute them
 * instead of using the serialized fields. Both callbacks run the base implementation first and
 * then set the value.
 */
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Sets an animator parameter when the state is entered and/or exited. T picks the setter:
    /// bool → SetBool, float → SetFloat, int → SetInteger.
    /// </summary>
    public abstract class TaltaLorAnimatorSetValueBase<T> : StateMachineBehaviour
    {
        /// <summary>
        /// Passed as the parameter name to every setter call, so it must match a parameter of the
        /// animator's controller.
        /// </summary>
        public string parameterName;

        /// <summary>
        /// By default the value is set on entry and not on exit.
        /// </summary>
        public bool setOnEnter = true;
        public T enterValue;

        public bool setOnExit = false;
        public T exitValue;

        protected virtual T GetEnterValue()
        {
            return enterValue;
        }

        protected virtual T GetExitValue()
        {
            return exitValue;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
            if (setOnEnter)
            {
                SetValue(animator, GetEnterValue());
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            if (setOnExit)
            {
                SetValue(animator, GetExitValue());
            }
        }

        private void SetValue(Animator animator, T value)
        {
            // The case is chosen from the runtime value. A T other than bool, float or int matches
            // no case, so nothing is written.
            switch (value)
            {
                case bool boolValue:
                    animator.SetBool(parameterName, boolValue);
                    break;
                case float floatValue:
                    animator.SetFloat(parameterName, floatValue);
                    break;
                case int intValue:
                    animator.SetInteger(parameterName, intValue);
                    break;
            }
        }
    }
}
