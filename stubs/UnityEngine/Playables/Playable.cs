// Stand-in for UnityEngine.Playables.IPlayable/PlayableHandle/Playable: a handle to a node of a PlayableGraph.
using System;

namespace UnityEngine.Playables
{
    public interface IPlayable
    {
        PlayableHandle GetHandle();
    }

    public struct PlayableHandle : IEquatable<PlayableHandle>
    {
        internal readonly PlayableNode Node;

        internal PlayableHandle(PlayableNode node) => Node = node;

        public bool IsValid() => Node != null && Node.Valid;

        internal PlayableNode Checked
        {
            get
            {
                if (!IsValid()) throw new InvalidOperationException("This PlayableHandle is invalid (null or destroyed).");
                return Node;
            }
        }

        public bool Equals(PlayableHandle other) => ReferenceEquals(Node, other.Node);
        public override bool Equals(object obj) => obj is PlayableHandle h && Equals(h);
        public override int GetHashCode() => Node?.GetHashCode() ?? 0;
        public static bool operator ==(PlayableHandle x, PlayableHandle y) => x.Equals(y);
        public static bool operator !=(PlayableHandle x, PlayableHandle y) => !x.Equals(y);
    }

    public struct Playable : IPlayable, IEquatable<Playable>
    {
        private readonly PlayableHandle _handle;

        internal Playable(PlayableHandle handle) => _handle = handle;

        public static Playable Null => default;

        public PlayableHandle GetHandle() => _handle;

        public bool Equals(Playable other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is Playable p && Equals(p);
        public override int GetHashCode() => _handle.GetHashCode();
    }
}
