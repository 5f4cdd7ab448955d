// Stand-in engine internals for the Playables stand-in (not Unity API): the graph, its playable nodes and outputs,
// and the evaluation (times advanced from the outputs down, behaviours called with their weights).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Playables
{
    /// <summary>Takes over a node's inputs during evaluation (the Timeline playable of a TimelineAsset).</summary>
    internal interface IPlayableDriver
    {
        void Advance(PlayableNode node, float deltaTime);
        void Visit(PlayableNode node, FrameData info, object playerData, bool playing);
        void Seek(PlayableNode node);
    }

    internal sealed class PlayableGraphData
    {
        internal static readonly List<PlayableGraphData> All = new();

        public string Name;
        public bool Destroyed;
        public bool Playing;
        public DirectorUpdateMode UpdateMode = DirectorUpdateMode.GameTime;
        public IExposedPropertyTable Resolver;
        public PlayableDirector Director;
        public readonly List<PlayableNode> Nodes = new();
        public readonly List<PlayableOutputNode> Outputs = new();

        public PlayableGraphData(string name)
        {
            Name = name ?? "";
            All.Add(this);
        }

        /// <summary>Advances the playing graphs that follow game time (EngineLoop, once a frame).</summary>
        internal static void UpdateAll(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var graph in All.ToArray())
            {
                if (graph.Destroyed || !graph.Playing || graph.Director != null) continue;
                // DSPClock graphs advance by the unscaled frame time here, unlike Unity, which
                // advances them by the audio system's DSP clock.
                if (FrameDelta(graph.UpdateMode, deltaTime, unscaledDeltaTime) is float dt)
                    graph.Evaluate(dt, FrameData.EvaluationType.Playback);
            }
        }

        /// <summary>This frame's time step in that update mode; null in Manual, which the frame does not advance.</summary>
        internal static float? FrameDelta(DirectorUpdateMode mode, float deltaTime, float unscaledDeltaTime) => mode switch
        {
            DirectorUpdateMode.GameTime => deltaTime,
            DirectorUpdateMode.UnscaledGameTime or DirectorUpdateMode.DSPClock => unscaledDeltaTime,
            _ => null
        };

        public void Play()
        {
            if (Playing) return;
            Playing = true;
            foreach (var node in Nodes.ToArray())
                node.SendGraphStart();
        }

        public void Stop()
        {
            if (!Playing) return;
            Playing = false;
            PauseBehaviours();
            foreach (var node in Nodes.ToArray())
                node.SendGraphStop();
        }

        public void Destroy()
        {
            if (Destroyed) return;
            Stop();
            foreach (var node in Nodes.ToArray())
                node.SendDestroy();
            foreach (var node in Nodes)
                node.Destroyed = true;
            foreach (var output in Outputs)
                output.Destroyed = true;
            Nodes.Clear();
            Outputs.Clear();
            Destroyed = true;
            All.Remove(this);
        }

        public void PauseBehaviours()
        {
            var info = Frame(0f, 0f, FrameData.EvaluationType.Playback);
            foreach (var node in Nodes.ToArray())
                node.SetBehaviourPlaying(false, info);
        }

        public void DestroyNode(PlayableNode node)
        {
            if (node == null || node.Destroyed) return;
            node.SendDestroy();
            foreach (var other in Nodes)
                for (var i = 0; i < other.Inputs.Count; i++)
                    if (other.Inputs[i] == node) other.Inputs[i] = null;
            foreach (var output in Outputs)
                if (output.Source == node) output.Source = null;
            node.Destroyed = true;
            Nodes.Remove(node);
        }

        /// <summary>Advances the time of what the outputs play, then calls the behaviours from each output's source down.</summary>
        public void Evaluate(float deltaTime, FrameData.EvaluationType type)
        {
            if (Destroyed) return;
            foreach (var output in Outputs.ToArray())
                if (output.Source != null && !output.Source.Destroyed)
                    output.Source.Advance(deltaTime);
            foreach (var output in Outputs.ToArray())
                if (!output.Destroyed && output.Source != null && !output.Source.Destroyed)
                    output.Source.Visit(output.Weight, deltaTime, 1f, output.PlayerData, Playing, type);
        }

        public FrameData Frame(float weight, float deltaTime, FrameData.EvaluationType type) => new FrameData
        {
            DeltaTime = deltaTime,
            Weight = weight,
            EffectiveSpeed = 1f,
            Type = type
        };
    }

    internal sealed class PlayableNode
    {
        public readonly PlayableGraphData Graph;
        public readonly Type PlayableType;
        public readonly IPlayableBehaviour Behaviour;
        public readonly List<PlayableNode> Inputs = new();
        public readonly List<float> Weights = new();
        public bool Destroyed;
        public double Time;
        public double Duration = double.PositiveInfinity;
        public double Speed = 1d;
        public PlayState State = PlayState.Playing;
        public bool BehaviourPlaying;
        public bool GraphStartSent;
        public IPlayableDriver Driver;
        public AnimationClip Clip;

        public PlayableNode(PlayableGraphData graph, Type playableType, IPlayableBehaviour behaviour, int inputCount)
        {
            Graph = graph;
            PlayableType = playableType;
            Behaviour = behaviour;
            SetInputCount(inputCount);
            graph.Nodes.Add(this);
            if (behaviour != null) Call(() => behaviour.OnPlayableCreate(AsPlayable));
            if (graph.Playing) SendGraphStart();
        }

        public Playable AsPlayable => new Playable(new PlayableHandle(this));

        public bool Valid => !Destroyed && !Graph.Destroyed;

        public void SetInputCount(int count)
        {
            count = Math.Max(0, count);
            while (Inputs.Count < count)
            {
                Inputs.Add(null);
                Weights.Add(0f);
            }

            while (Inputs.Count > count)
            {
                Inputs.RemoveAt(Inputs.Count - 1);
                Weights.RemoveAt(Weights.Count - 1);
            }
        }

        public void Advance(float deltaTime)
        {
            if (!Valid || State != PlayState.Playing) return;
            Time += deltaTime * Speed;
            AdvanceChildren((float)(deltaTime * Speed));
        }

        /// <summary>Advances what is below this node by deltaTime (already scaled by this node's speed).</summary>
        public void AdvanceChildren(float deltaTime)
        {
            if (Driver != null)
            {
                Driver.Advance(this, deltaTime);
                return;
            }

            foreach (var input in Inputs.ToArray())
                input?.Advance(deltaTime);
        }

        public void Visit(float weight, float deltaTime, float parentSpeed, object playerData, bool parentPlaying,
                          FrameData.EvaluationType type, bool looped = false)
        {
            if (!Valid) return;
            var playing = parentPlaying && State == PlayState.Playing;
            var info = new FrameData
            {
                DeltaTime = (float)(deltaTime * Speed),
                Weight = weight,
                EffectiveSpeed = (float)(parentSpeed * Speed),
                Type = type,
                TimeLooped = looped
            };

            if (Behaviour != null)
            {
                if (Graph.Playing && !GraphStartSent) SendGraphStart();
                SetBehaviourPlaying(playing && Graph.Playing, info);
                Call(() => Behaviour.PrepareFrame(AsPlayable, info));
            }

            if (Driver != null)
            {
                Driver.Visit(this, info, playerData, playing);
            }
            else
            {
                for (var i = 0; i < Inputs.Count; i++)
                    Inputs[i]?.Visit(weight * Weights[i], info.DeltaTime, info.EffectiveSpeed, playerData, playing, type);
            }

            if (Behaviour != null) Call(() => Behaviour.ProcessFrame(AsPlayable, info, playerData));
        }

        public void SetBehaviourPlaying(bool playing, FrameData info)
        {
            if (Behaviour == null || BehaviourPlaying == playing) return;
            BehaviourPlaying = playing;
            if (playing) Call(() => Behaviour.OnBehaviourPlay(AsPlayable, info));
            else Call(() => Behaviour.OnBehaviourPause(AsPlayable, info));
        }

        /// <summary>Pauses this node's behaviour and those below it (a Timeline clip leaving the playhead).</summary>
        public void PauseTree(FrameData info)
        {
            SetBehaviourPlaying(false, info);
            foreach (var input in Inputs.ToArray())
                input?.PauseTree(info);
        }

        public void SendGraphStart()
        {
            if (GraphStartSent || Behaviour == null) return;
            GraphStartSent = true;
            Call(() => Behaviour.OnGraphStart(AsPlayable));
        }

        public void SendGraphStop()
        {
            if (!GraphStartSent) return;
            GraphStartSent = false;
            Call(() => Behaviour.OnGraphStop(AsPlayable));
        }

        public void SendDestroy()
        {
            if (Behaviour != null) Call(() => Behaviour.OnPlayableDestroy(AsPlayable));
        }

        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    internal sealed class PlayableOutputNode
    {
        public readonly PlayableGraphData Graph;
        public readonly Type OutputType;
        public readonly string Name;
        public PlayableNode Source;
        public int SourcePort;
        public float Weight = 1f;
        public Object Target;
        public object UserData;
        public bool Destroyed;

        public PlayableOutputNode(PlayableGraphData graph, Type outputType, string name)
        {
            Graph = graph;
            OutputType = outputType;
            Name = name ?? "";
            graph.Outputs.Add(this);
        }

        public bool Valid => !Destroyed && !Graph.Destroyed;

        /// <summary>What ProcessFrame receives as playerData: the output's user data, else its target.</summary>
        public object PlayerData => UserData ?? Target;
    }
}
