// Stand-in for UnityEngine.Timeline.TrackAsset/PlayableTrack/MarkerTrack: a track of clips and markers in a
// TimelineAsset; the director passes the track's generic binding as the clips' playerData.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Serializable]
    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField] private List<TimelineClip> m_Clips = new();
        [SerializeField] private List<ScriptableObject> m_Markers = new();
        [SerializeField] private List<TrackAsset> m_Children = new();
        [SerializeField] private PlayableAsset m_Parent;
        [SerializeField] private bool m_Muted;

        public bool mutedInHierarchy => m_Muted || (m_Parent is TrackAsset t && t.mutedInHierarchy);

        public bool hasClips => m_Clips.Count > 0;

        /// <summary>Earliest clip start or marker time (0 when empty).</summary>
        public double start => Times().Select(t => t.Start).DefaultIfEmpty(0d).Min();

        /// <summary>Latest clip end or marker time (0 when empty).</summary>
        public double end => Times().Select(t => t.End).DefaultIfEmpty(0d).Max();

        public sealed override double duration => end - start;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) => Playable.Null;

        public IEnumerable<TimelineClip> GetClips() => m_Clips.ToArray();

        public IEnumerable<TrackAsset> GetChildTracks() => m_Children.ToArray();

        /// <summary>Adds a clip playing a new T, placed after the track's last clip, lasting T's duration (or 5 s when infinite).</summary>
        public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset
        {
            var asset = ScriptableObject.CreateInstance<T>();
            var length = asset.duration;
            var clip = new TimelineClip()
            {
                asset = asset,
                start = hasClips ? m_Clips.Max(c => c.end) : 0d,
                duration = double.IsInfinity(length) || double.IsNaN(length) || length <= 0d ? TimelineClip.kDefaultClipDurationInSeconds : length
            };
            m_Clips.Add(clip);
            return clip;
        }

        public IEnumerable<IMarker> GetMarkers() => m_Markers.OfType<IMarker>().ToArray();

        internal void SetParent(PlayableAsset value) => m_Parent = value;

        internal void AddChild(TrackAsset child) => m_Children.Add(child);

        private IEnumerable<(double Start, double End)> Times() =>
            m_Clips.Select(c => (c.start, c.end)).Concat(m_Markers.OfType<IMarker>().Select(m => (m.time, m.time)));
    }

    /// <summary>A track of plain PlayableAsset clips.</summary>
    [Serializable]
    public class PlayableTrack : TrackAsset
    {
    }

    /// <summary>The timeline's own marker track; its notifications go to the director's GameObject.</summary>
    [Serializable]
    public class MarkerTrack : TrackAsset
    {
    }
}
