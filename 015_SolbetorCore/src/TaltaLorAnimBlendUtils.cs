namespace Solbetor.Core
{
    public static class TaltaLorAnimBlendUtils
    {
        /// <summary>
        /// 1D locomotion blend: 0..walkMax maps to 0..idleToWalk, walkMax..runMax to
        /// idleToWalk..walkToRun, runMax..sprintMax to walkToRun..runToSprint. The arguments are
        /// only read.
        /// </summary>
        public static float SimpleEvaluate1d(ref float speed, ref float walkMax, ref float runMax, ref float sprintMax,
            ref float idleToWalk, ref float walkToRun, ref float runToSprint)
        {
            return TaltaLorCharacterHelper.CalculateBlend1d(speed, walkMax, runMax, sprintMax, idleToWalk, walkToRun, runToSprint);
        }
    }
}
