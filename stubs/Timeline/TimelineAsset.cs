// Stand-in for UnityEngine.Timeline.TimelineAsset: tracks of clips and markers. Played by a PlayableDirector, each
// clip's asset creates its playable once; each frame the clips under the playhead get OnBehaviourPlay on entering,
// PrepareFrame/ProcessFrame with their weight (and the track's binding as playerData), and OnBehaviourPause on
// leaving; INotification markers passed by the playhead are sent to the INotificationReceivers of the director's
// GameObject (or of the track's bound object). Built with Unity's runtime API: CreateTrack, CreateClip, CreateMarker.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Serializable]
    public class TimelineAsset : PlayableAsset
    {
        public enum DurationMode
        {
            BasedOnClips,
            FixedLength
        }

        [SerializeField] private List<TrackAsset> m_Tracks = new();
        [SerializeField] private MarkerTrack m_MarkerTrack;
        [SerializeField] private DurationMode m_DurationMode;
        [SerializeField] private double m_FixedDuration;

        public DurationMode durationMode
        {
            get => m_DurationMode;
            set => m_DurationMode = value;
        }

        public double fixedDuration
        {
            get => m_FixedDuration;
            set => m_FixedDuration = Math.Max(0d, value);
        }

        /// <summary>The fixed length, or the latest clip end / marker time over all tracks.</summary>
        public override double duration =>
            m_DurationMode == DurationMode.FixedLength
                ? m_FixedDuration
                : AllTracks().Select(t => t.end).DefaultIfEmpty(0d).Max();

        public MarkerTrack markerTrack => m_MarkerTrack;

        public T CreateTrack<T>() where T : TrackAsset, new() => CreateTrack<T>(null, null);

        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new() => (T)CreateTrack(typeof(T), parent, name);

        public TrackAsset CreateTrack(Type type, TrackAsset parent, string name)
        {
            if (!typeof(TrackAsset).IsAssignableFrom(type) || type.IsAbstract) throw new ArgumentException($"{type.Name} is not a track type.");
            var track = (TrackAsset)CreateInstance(type);
            track.name = string.IsNullOrEmpty(name) ? type.Name : name;
            if (parent != null)
            {
                parent.AddChild(track);
                track.SetParent(parent);
            }
            else
            {
                m_Tracks.Add(track);
                track.SetParent(this);
            }

            return track;
        }

        /// <summary>The timeline playable: each unmuted clip's playable as an input, driven by the playhead.</summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
        {
            var data = graph.CheckedData;
            var root = new PlayableNode(data, typeof(Playable), null, 0) { Duration = duration };
            var driver = new TimelinePlayableDriver(this, root, go);
            foreach (var track in OutputTracks())
            {
                if (track.mutedInHierarchy) continue;
                foreach (var clip in track.GetClips())
                {
                    if (clip.asset is not IPlayableAsset asset) continue;
                    Playable playable;
                    try
                    {
                        playable = asset.CreatePlayable(graph, go);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        continue;
                    }

                    var node = playable.GetHandle().Node;
                    if (node == null || !node.Valid) continue;
                    node.Duration = clip.duration;
                    node.Time = 0d;
                    root.SetInputCount(root.Inputs.Count + 1);
                    root.Inputs[root.Inputs.Count - 1] = node;
                    driver.Add(clip, track, node, root.Inputs.Count - 1);
                }
            }

            root.Driver = driver;
            return root.AsPlayable;
        }

        internal IEnumerable<TrackAsset> AllTracks()
        {
            var all = OutputTracks().ToList();
            if (m_MarkerTrack != null) all.Add(m_MarkerTrack);
            return all;
        }

        private IEnumerable<TrackAsset> OutputTracks()
        {
            foreach (var track in m_Tracks)
            {
                if (track == null) continue;
                yield return track;
                foreach (var child in Descendants(track))
                    yield return child;
            }
        }

        private static IEnumerable<TrackAsset> Descendants(TrackAsset track)
        {
            foreach (var child in track.GetChildTracks())
            {
                if (child == null) continue;
                yield return child;
                foreach (var grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
