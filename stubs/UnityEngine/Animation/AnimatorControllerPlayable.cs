// Stand-in for UnityEngine.Animations.AnimatorControllerPlayable: the playable handed to the StateMachineBehaviour
// overloads. The stand-in Animator plays its controller without a graph, so the one it passes is Null.
using System;
using UnityEngine.Playables;

namespace UnityEngine.Animations
{
    public struct AnimatorControllerPlayable : IPlayable, IEquatable<AnimatorControllerPlayable>
    {
        private readonly PlayableHandle _handle;

        public static AnimatorControllerPlayable Null => default;

        public PlayableHandle GetHandle() => _handle;

        public bool Equals(AnimatorControllerPlayable other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is AnimatorControllerPlayable p && Equals(p);
        public override int GetHashCode() => _handle.GetHashCode();
    }
}
