// Stand-in for UnityEngine.Playables.ScriptPlayable<T>: a playable whose behaviour is a T (a PlayableBehaviour).
using System;

namespace UnityEngine.Playables
{
    public struct ScriptPlayable<T> : IPlayable, IEquatable<ScriptPlayable<T>> where T : class, IPlayableBehaviour, new()
    {
        private readonly PlayableHandle _handle;

        internal ScriptPlayable(PlayableHandle handle) => _handle = handle;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => Create(graph, null, inputCount);

        /// <summary>The behaviour is a copy of the template (a new T when the template is null).</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            var data = graph.CheckedData;
            var behaviour = template == null ? new T() : template is ICloneable c ? (T)c.Clone() : template;
            return new ScriptPlayable<T>(new PlayableHandle(new PlayableNode(data, typeof(ScriptPlayable<T>), behaviour, inputCount)));
        }

        public PlayableHandle GetHandle() => _handle;

        public T GetBehaviour() => _handle.Checked.Behaviour as T;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable._handle);

        public bool Equals(ScriptPlayable<T> other) => _handle == other._handle;
        public override bool Equals(object obj) => obj is ScriptPlayable<T> p && Equals(p);
        public override int GetHashCode() => _handle.GetHashCode();
    }
}
