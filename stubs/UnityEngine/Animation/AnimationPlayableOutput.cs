// Stand-in for UnityEngine.Animations.AnimationPlayableOutput: an output that plays its source on an Animator
// (the Animator is the playerData its behaviours get). The Animator's own controller keeps running.
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
    public struct AnimationPlayableOutput : IPlayableOutput
    {
        private readonly PlayableOutputHandle _handle;

        internal AnimationPlayableOutput(PlayableOutputHandle handle) => _handle = handle;

        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target)
        {
            var node = new PlayableOutputNode(graph.CheckedData, typeof(AnimationPlayableOutput), name) { Target = target };
            return new AnimationPlayableOutput(new PlayableOutputHandle(node));
        }

        public PlayableOutputHandle GetHandle() => _handle;
    }
}
