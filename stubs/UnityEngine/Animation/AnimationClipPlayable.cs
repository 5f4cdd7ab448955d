// Stand-in for UnityEngine.Animations.AnimationClipPlayable: a playable of one clip; its duration is the clip's length
// and its time keeps growing past it while it plays (callers wrap it themselves). No pose is sampled.
using System;
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
    public struct AnimationClipPlayable : IPlayable, IEquatable<AnimationClipPlayable>
    {
        private readonly PlayableHandle _handle;

        internal AnimationClipPlayable(PlayableHandle handle) => _handle = handle;

        public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip)
        {
            var node = new PlayableNode(graph.CheckedData, typeof(AnimationClipPlayable), null, 0)
            {
                Clip = clip,
                Duration = clip != null ? clip.length : 0d
            };
            return new AnimationClipPlayable(new PlayableHandle(node));
        }

        public PlayableHandle GetHandle() => _handle;

        public void SetApplyFootIK(bool value) { }
        public void SetApplyPlayableIK(bool value) { }

        public bool Equals(AnimationClipPlayable other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is AnimationClipPlayable p && Equals(p);
        public override int GetHashCode() => _handle.GetHashCode();
    }
}
