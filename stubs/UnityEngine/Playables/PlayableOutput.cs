// Stand-in for UnityEngine.Playables.IPlayableOutput/PlayableOutput/ScriptPlayableOutput/PlayableOutputExtensions:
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

        public static PlayableOutputHandle Null => default;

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

        internal PlayableOutput(PlayableOutputHandle handle) => _handle = handle;

        public static PlayableOutput Null => default;

        public PlayableOutputHandle GetHandle() => _handle;

        public bool IsOutputOfType<T>() where T : struct, IPlayableOutput => _handle.IsValid() && _handle.Node.OutputType == typeof(T);

        public Type GetPlayableOutputType() => _handle.IsValid() ? _handle.Node.OutputType : null;

        public bool Equals(PlayableOutput other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is PlayableOutput o && Equals(o);
        public override int GetHashCode() => _handle.GetHashCode();
    }

    public struct ScriptPlayableOutput : IPlayableOutput
    {
        private readonly PlayableOutputHandle _handle;

        internal ScriptPlayableOutput(PlayableOutputHandle handle) => _handle = handle;

        public static ScriptPlayableOutput Null => default;

        public static ScriptPlayableOutput Create(PlayableGraph graph, string name) =>
            new(new PlayableOutputHandle(new PlayableOutputNode(graph.CheckedData, typeof(ScriptPlayableOutput), name)));

        public PlayableOutputHandle GetHandle() => _handle;

        public static implicit operator PlayableOutput(ScriptPlayableOutput output) => new(output._handle);
    }

    public static class PlayableOutputExtensions
    {
        public static bool IsOutputNull<U>(this U output) where U : struct, IPlayableOutput => output.GetHandle().Node == null;
        public static bool IsOutputValid<U>(this U output) where U : struct, IPlayableOutput => output.GetHandle().IsValid();

        public static Playable GetSourcePlayable<U>(this U output) where U : struct, IPlayableOutput
        {
            var source = output.GetHandle().Checked.Source;
            return source != null && source.Valid ? source.AsPlayable : Playable.Null;
        }

        public static void SetSourcePlayable<U, V>(this U output, V value) where U : struct, IPlayableOutput where V : struct, IPlayable =>
            output.SetSourcePlayable(value, 0);

        public static void SetSourcePlayable<U, V>(this U output, V value, int port) where U : struct, IPlayableOutput where V : struct, IPlayable
        {
            var node = output.GetHandle().Checked;
            node.Source = value.GetHandle().Node;
            node.SourcePort = port;
        }

        public static int GetSourceOutputPort<U>(this U output) where U : struct, IPlayableOutput => output.GetHandle().Checked.SourcePort;

        public static float GetWeight<U>(this U output) where U : struct, IPlayableOutput => output.GetHandle().Checked.Weight;
        public static void SetWeight<U>(this U output, float value) where U : struct, IPlayableOutput => output.GetHandle().Checked.Weight = value;

        public static object GetUserData<U>(this U output) where U : struct, IPlayableOutput => output.GetHandle().Checked.UserData;
        public static void SetUserData<U>(this U output, object value) where U : struct, IPlayableOutput => output.GetHandle().Checked.UserData = value;

        public static Object GetReferenceObject<U>(this U output) where U : struct, IPlayableOutput => output.GetHandle().Checked.ReferenceObject;
        public static void SetReferenceObject<U>(this U output, Object value) where U : struct, IPlayableOutput => output.GetHandle().Checked.ReferenceObject = value;
    }
}
