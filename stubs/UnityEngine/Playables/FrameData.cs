// Stand-in for UnityEngine.Playables.FrameData: what a PlayableBehaviour is told about the frame being evaluated.
namespace UnityEngine.Playables
{
    public struct FrameData
    {
        public enum EvaluationType
        {
            Playback = 1
        }

        internal float DeltaTime;
        internal float Weight;
        internal float EffectiveSpeed;
        internal EvaluationType Type;
        internal bool TimeLooped;

        /// <summary>Seconds since the last evaluation, scaled by the parents' speeds.</summary>
        public float deltaTime => DeltaTime;
        /// <summary>The playable's weight in its parent (a Timeline clip: 1 inside, blended over its ease-in/out).</summary>
        public float weight => Weight;
        public float effectiveSpeed => EffectiveSpeed;
        public EvaluationType evaluationType => Type;
        public bool timeLooped => TimeLooped;
    }
}
