namespace Solbetor.Core
{
    /// <summary>
    /// Timing of one transition: the cross-fade duration and the start time offset of the target.
    /// </summary>
    public struct TaltaLorAnimTransitionData
    {
        public float Transition;
        public float TimeOffset;

        public TaltaLorAnimTransitionData(float transition, float timeOffset)
        {
            Transition = transition;
            TimeOffset = timeOffset;
        }
    }
}
