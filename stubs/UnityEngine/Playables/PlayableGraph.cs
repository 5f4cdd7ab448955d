// Stand-in for UnityEngine.Playables.PlayableGraph: a graph of playables and outputs. A playing graph in GameTime or
// UnscaledGameTime mode advances once a frame (EngineLoop calls UpdateAll); Manual graphs advance on Evaluate.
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

        public static PlayableGraph Create() => Create(null);

        public static PlayableGraph Create(string name) => new PlayableGraph(new PlayableGraphData(name));

        public bool IsValid() => Data != null && !Data.Destroyed;

        public bool IsPlaying() => IsValid() && Data.Playing;

        /// <summary>True when every output's source playable is done.</summary>
        public bool IsDone() => CheckedData.Outputs.All(o => o.Source == null || o.Source.Done);

        public void Play() => CheckedData.Play();

        public void Stop() => CheckedData.Stop();

        /// <summary>Advances the graph by deltaTime and evaluates it now, playing or not.</summary>
        public void Evaluate(float deltaTime = 0f) => CheckedData.Evaluate(deltaTime, FrameData.EvaluationType.Evaluate);

        public void Destroy() => CheckedData.Destroy();

        public void DestroyPlayable<U>(U playable) where U : struct, IPlayable
        {
            var node = playable.GetHandle().Checked;
            CheckedData.DestroyNode(node);
        }

        public void DestroySubgraph<U>(U playable) where U : struct, IPlayable
        {
            var node = playable.GetHandle().Checked;
            foreach (var input in node.Inputs.ToArray())
                if (input != null && input.Valid) DestroySubgraph(input.AsPlayable);
            CheckedData.DestroyNode(node);
        }

        public void DestroyOutput<U>(U output) where U : struct, IPlayableOutput
        {
            var node = output.GetHandle().Node;
            if (node == null || !node.Valid) return;
            node.Destroyed = true;
            CheckedData.Outputs.Remove(node);
        }

        public DirectorUpdateMode GetTimeUpdateMode() => CheckedData.UpdateMode;

        public void SetTimeUpdateMode(DirectorUpdateMode value) => CheckedData.UpdateMode = value;

        public IExposedPropertyTable GetResolver() => CheckedData.Resolver;

        public void SetResolver(IExposedPropertyTable value) => CheckedData.Resolver = value;

        public string GetEditorName() => CheckedData.Name;

        public int GetPlayableCount() => CheckedData.Nodes.Count;

        /// <summary>Playables that are no other playable's input.</summary>
        public int GetRootPlayableCount() => Roots().Length;

        public Playable GetRootPlayable(int index)
        {
            var roots = Roots();
            return index >= 0 && index < roots.Length ? roots[index].AsPlayable : Playable.Null;
        }

        public int GetOutputCount() => CheckedData.Outputs.Count;

        public PlayableOutput GetOutput(int index)
        {
            var outputs = CheckedData.Outputs;
            return index >= 0 && index < outputs.Count ? new PlayableOutput(new PlayableOutputHandle(outputs[index])) : PlayableOutput.Null;
        }

        private PlayableNode[] Roots()
        {
            var data = CheckedData;
            return data.Nodes.Where(n => !data.Nodes.Any(o => o.Inputs.Contains(n))).ToArray();
        }
    }
}
