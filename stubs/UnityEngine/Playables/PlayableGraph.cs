// Stand-in for UnityEngine.Playables.PlayableGraph: a graph of playables and outputs. A playing graph in GameTime or
// UnscaledGameTime mode advances once a frame (EngineLoop calls UpdateAll).
using System;
using System.Linq;

namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
        internal readonly PlayableGraphData Data;

        internal PlayableGraph(PlayableGraphData data) => Data = data;

        internal PlayableGraphData CheckedData
        {
            get
            {
                if (!IsValid()) throw new InvalidOperationException("This PlayableGraph is invalid (never created or destroyed).");
                return Data;
            }
        }

        /// <summary>Advances playing graphs and directors by one frame (stand-in engine hook: EngineLoop, after Update).</summary>
        internal static void UpdateAll(float deltaTime, float unscaledDeltaTime)
        {
            PlayableDirector.UpdateAll(deltaTime, unscaledDeltaTime);
            PlayableGraphData.UpdateAll(deltaTime, unscaledDeltaTime);
        }

        /// <summary>Destroys every graph and forgets every director (stand-in engine hook: EngineLoop.Reset).</summary>
        internal static void ResetAll()
        {
            foreach (var graph in PlayableGraphData.All.ToArray())
                graph.Destroyed = true;
            PlayableGraphData.All.Clear();
            PlayableDirector.ResetAll();
        }

        public static PlayableGraph Create(string name) => new PlayableGraph(new PlayableGraphData(name));

        public bool IsValid() => Data != null && !Data.Destroyed;

        public bool IsPlaying() => IsValid() && Data.Playing;

        public void Play() => CheckedData.Play();

        public void Destroy() => CheckedData.Destroy();

        public void DestroyPlayable<U>(U playable) where U : struct, IPlayable
        {
            var node = playable.GetHandle().Checked;
            CheckedData.DestroyNode(node);
        }

        public void SetTimeUpdateMode(DirectorUpdateMode value) => CheckedData.UpdateMode = value;

        public IExposedPropertyTable GetResolver() => CheckedData.Resolver;
    }
}
