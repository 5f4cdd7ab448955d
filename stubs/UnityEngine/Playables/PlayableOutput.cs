// Stand-in for UnityEngine.Playables.IPlayableOutput/PlayableOutput/PlayableOutputExtensions:
// an output plays its source playable; ProcessFrame gets the output's user data (or target) as playerData.
using System;

namespace UnityEngine.Playables
{
    public interface IPlayableOutput
    {
        PlayableOutputHandle GetHandle();
    }

    public struct PlayableOutputHandle : IEquatable<PlayableOutputHandle>
    {
        internal readonly PlayableOutputNode Node;

        internal PlayableOutputHandle(PlayableOutputNode node) => Node = node;

        public bool IsValid() => Node != null && Node.Valid;

        internal PlayableOutputNode Checked
        {
            get
            {
                if (!IsValid()) throw new InvalidOperationException("This PlayableOutput is invalid (null or destroyed).");
                return Node;
            }
        }

        public bool Equals(PlayableOutputHandle other) => ReferenceEquals(Node, other.Node);
        public override bool Equals(object obj) => obj is PlayableOutputHandle h && Equals(h);
        public override int GetHashCode() => Node?.GetHashCode() ?? 0;
        public static bool operator ==(PlayableOutputHandle x, PlayableOutputHandle y) => x.Equals(y);
        public static bool operator !=(PlayableOutputHandle x, PlayableOutputHandle y) => !x.Equals(y);
    }

    public struct PlayableOutput : IPlayableOutput, IEquatable<PlayableOutput>
    {
        private readonly PlayableOutputHandle _handle;

        public PlayableOutputHandle GetHandle() => _handle;

        public bool Equals(PlayableOutput other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is PlayableOutput o && Equals(o);
        public override int GetHashCode() => _handle.GetHashCode();
    }

    public static class PlayableOutputExtensions
    {
        public static void SetSourcePlayable<U, V>(this U output, V value) where U : struct, IPlayableOutput where V : struct, IPlayable =>
            output.SetSourcePlayable(value, 0);

        public static void SetSourcePlayable<U, V>(this U output, V value, int port) where U : struct, IPlayableOutput where V : struct, IPlayable
        {
            var node = output.GetHandle().Checked;
            node.Source = value.GetHandle().Node;
            node.SourcePort = port;
        }
    }
}
