// Stand-in for UnityEngine.Playables.PlayableDirector: plays a PlayableAsset (usually a TimelineAsset) in its own graph.
// While playing, its time advances once a frame (EngineLoop → PlayableGraph.UpdateAll) and the graph is evaluated at
// that time; at the end it holds, loops or stops (raising stopped) by extrapolationMode. It is the graph's resolver
// for ExposedReferences and keeps the track bindings. Play On Awake plays on the first frame it is active.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        private static readonly List<PlayableDirector> Live = new();

        [SerializeField] private PlayableAsset m_PlayableAsset;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private DirectorWrapMode m_WrapMode = DirectorWrapMode.Hold;
        [SerializeField] private DirectorUpdateMode m_TimeUpdateMode = DirectorUpdateMode.GameTime;
        [SerializeField] private double m_InitialTime;

        private readonly Dictionary<Object, Object> _bindings = new();
        private readonly Dictionary<PropertyName, Object> _references = new();
        private PlayableGraph _graph;
        private PlayableNode _root;
        private double _time;
        private bool _playing;
        private bool _firstFrame;
        private bool _awakeHandled;

        public PlayableDirector()
        {
            Live.Add(this);
        }

        public event Action<PlayableDirector> stopped;

        // ---- engine hooks (not Unity API) ----

        internal static void UpdateAll(float deltaTime, float unscaledDeltaTime)
        {
            for (var i = Live.Count - 1; i >= 0; i--)
            {
                if (!Live[i].IsDestroyed) continue;
                Live[i].TearDown();
                Live.RemoveAt(i);
            }

            foreach (var director in Live.ToArray())
            {
                if (director.IsDestroyed || director.gameObject == null || !director.isActiveAndEnabled) continue;
                if (!director._awakeHandled)
                {
                    director._awakeHandled = true;
                    if (director.m_PlayOnAwake && director.m_PlayableAsset != null) director.Play();
                }

                if (!director._playing || !director._graph.IsValid()) continue;
                if (PlayableGraphData.FrameDelta(director.m_TimeUpdateMode, deltaTime, unscaledDeltaTime) is not float dt) continue;
                if (director._firstFrame) dt = 0f;
                director._firstFrame = false;
                director.Step(dt, FrameData.EvaluationType.Playback);
            }
        }

        internal static void ResetAll() => Live.Clear();

        // ---- Unity API ----

        public PlayableAsset playableAsset
        {
            get => m_PlayableAsset;
            set
            {
                if (ReferenceEquals(m_PlayableAsset, value)) return;
                TearDown();
                m_PlayableAsset = value;
            }
        }

        public DirectorWrapMode extrapolationMode
        {
            get => m_WrapMode;
            set => m_WrapMode = value;
        }

        public double duration => m_PlayableAsset != null ? m_PlayableAsset.duration : 0d;

        /// <summary>Builds the graph if needed and plays from the current time (resumes when paused).</summary>
        public void Play()
        {
            if (m_PlayableAsset == null) return;
            if (!_graph.IsValid()) Build();
            if (_playing || !_graph.IsValid()) return;
            _playing = true;
            _firstFrame = true;
            _awakeHandled = true;
            _graph.Data.Play();
        }

        public void Pause()
        {
            if (!_playing) return;
            _playing = false;
            _graph.Data.PauseBehaviours();
            _graph.Data.Playing = false;
        }

        public void Resume()
        {
            if (_playing || !_graph.IsValid()) return;
            _playing = true;
            _graph.Data.Playing = true;
        }

        /// <summary>Stops, destroys the graph, goes back to initialTime and raises stopped (when a graph was running).</summary>
        public void Stop()
        {
            if (!_graph.IsValid()) return;
            TearDown();
            _time = m_InitialTime;
            stopped?.Invoke(this);
        }

        public Object GetGenericBinding(Object key) => key != null && _bindings.TryGetValue(key, out var value) ? value : null;

        public void SetReferenceValue(PropertyName id, Object value) => _references[id] = value;

        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            idValid = _references.TryGetValue(id, out var value);
            return value;
        }

        // ---- internals ----

        private void Build()
        {
            var data = new PlayableGraphData(name) { Director = this, Resolver = this, UpdateMode = DirectorUpdateMode.Manual };
            _graph = new PlayableGraph(data);
            try
            {
                var root = m_PlayableAsset.CreatePlayable(_graph, gameObject);
                _root = root.GetHandle().IsValid() ? root.GetHandle().Node : null;
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
                _root = null;
            }

            if (_root == null) return;
            if (_root.Driver == null) _root.Duration = m_PlayableAsset.duration;
            _root.Time = _time;
            _root.Driver?.Seek(_root);
            new PlayableOutputNode(data, typeof(PlayableOutput), name) { Source = _root };
        }

        /// <summary>Destroys the graph without raising events (OnBehaviourPause, OnGraphStop and OnPlayableDestroy still run).</summary>
        private void TearDown()
        {
            _playing = false;
            if (_graph.IsValid()) _graph.Data.Destroy();
            _graph = default;
            _root = null;
        }

        /// <summary>Moves the playhead by deltaTime, applies the wrap mode at the end, and evaluates the graph there.</summary>
        private void Step(float deltaTime, FrameData.EvaluationType type)
        {
            var end = duration;
            var next = _time + deltaTime;
            var ended = false;
            var looped = false;
            if (!double.IsInfinity(end) && next >= end)
            {
                switch (m_WrapMode)
                {
                    case DirectorWrapMode.Loop when end > 0d && _playing:
                        next %= end;
                        looped = true;
                        break;
                    case DirectorWrapMode.None when _playing:
                        next = end;
                        ended = true;
                        break;
                    default:
                        next = end;
                        break;
                }
            }

            _time = next;
            if (_root != null && _root.Valid)
            {
                var data = _graph.Data;
                _root.Time = _time;
                _root.AdvanceChildren(deltaTime);
                _root.Visit(1f, deltaTime, 1f, null, data.Playing, type, looped);
            }

            if (ended) Stop();
        }
    }
}
