using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Хелпер для расчёта параметров фаз анимации.
    /// </summary>
    public static class TaltaLorAnimatorHelper
    {

        /// <summary>
        /// Получить normalizedTime для нужного клипа, учитывая transition.
        /// </summary>
        /// <param name="animator">Animator.</param>
        /// <param name="layer">Слой.</param>
        /// <param name="currentClipHash">Хэш клипа.</param>
        /// <returns>0f-1f</returns>
        public static  float ExtCalcNormalizedTime(this Animator animator, int layer, int currentClipHash)
        {
            // Matching uses the state's short name hash. Looping states report normalizedTime
            // above 1, with the integer part counting completed loops.
            AnimatorStateInfo currentState = animator.GetCurrentAnimatorStateInfo(layer);
            AnimatorStateInfo nextState = animator.GetNextAnimatorStateInfo(layer);
            bool inTransition = animator.IsInTransition(layer);

            // The current state is checked first, so during a transition away from this state its
            // outgoing time is returned.
            if (currentState.shortNameHash == currentClipHash)
            {
                return currentState.normalizedTime;
            }

            if (inTransition && nextState.shortNameHash == currentClipHash)
            {
                return nextState.normalizedTime;
            }

            // Returns zero when the state is in neither slot, which cannot be told apart from the
            // state's start.
            return 0f;
        }

        /// <summary>
        /// Вернуть фазу (дробную часть normalizedTime) для текущего кадра.
        /// </summary>
        /// <returns>0f-1f</returns>
        public static  float ExtCalcPhase(this Animator animator, int layer)
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(layer);

            if (animator.IsInTransition(layer))
            {
                // Берем nextState, потому что слой перешёл в новое состояние
                AnimatorStateInfo nextState = animator.GetNextAnimatorStateInfo(layer);
                // During a transition the phase follows the incoming state.
                return nextState.normalizedTime % 1f;
            }

            // Иначе берем текущее состояние
            return stateInfo.normalizedTime % 1f;
        }

        /// <summary>
        /// Левая нога в данный момент?
        /// </summary>
        public static bool ExtIsLeft(this Animator animator, int layer)
        {
            // A phase below 0.5 counts as left and 0.5 or above as right, so ExtIsLeft and
            // ExtIsRight never agree for one phase.
            return ExtCalcPhase(animator, layer) < 0.5f;
        }
        


        /// <summary>
        /// Правая нога в данный момент?
        /// </summary>
        public static bool ExtIsRight(this Animator animator, int layer)
        {
            return ExtCalcPhase(animator, layer) >= 0.5f;
        }

        /// <summary>
        /// Cross-fades to the state on its own layer.
        /// </summary>
        public static void ExtCrossFade(this Animator animator, TaltaLorAnimState state, float transition, float timeOffset = 0f)
        {
            animator.CrossFade(state.Hash, transition, state.Layer, timeOffset);
        }
    }
}
