/*
 * Turns one task's progress from 0 to 1 into progress over all warmup steps. The proxy starts from
 * the completed count passed in, adds the change in whole task steps on each report, and forwards
 * completed over total.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorWarmupProgressProxy : ITaltaLorWarmupProgress
    {
        private readonly int _taskSteps;
        private readonly int _totalSteps;

        private readonly ITaltaLorWarmupProgress _progress;
        private readonly RefInt _completed;

        private int _previousStep;

        public TaltaLorWarmupProgressProxy(
            int taskSteps,
            int totalSteps,
            ref int completedSteps,
            ITaltaLorWarmupProgress progress)
        {
            _taskSteps = taskSteps;
            _totalSteps = totalSteps;

            _progress = progress;

            _completed = new RefInt(ref completedSteps);
        }

        public void Progress(float value)
        {
            // Example: a 4-step task starting at 3 of 10 done reports 0.5, giving step 2, delta 2
            // and 5/10; a later report of 1 gives 7/10. Fractions below one step are floored away.
            var currentStep = Mathf.FloorToInt(value * _taskSteps);

            var delta = currentStep - _previousStep;

            _previousStep = currentStep;

            _completed.Value += delta;

            _progress?.Progress((float)_completed.Value / _totalSteps);
        }
    }
    
    public sealed class RefInt
    {
        public int Value;

        /// <summary>
        /// Value is copied from the argument, so later writes to the caller's variable are not seen
        /// here and writes to Value do not reach it.
        /// </summary>
        public RefInt(ref int value)
        {
            Value = value;
        }
    }
}
