// Stand-in engine internals for the Timeline stand-in (not Unity API): plays a TimelineAsset's clips and markers
// from the timeline playable's time (see TimelineAsset).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    internal sealed class TimelinePlayableDriver : IPlayableDriver
    {
        private const double Epsilon = 1e-9;

        private readonly TimelineAsset _timeline;
        private readonly PlayableNode _root;
        private readonly GameObject _owner;
        private readonly List<(TimelineClip Clip, TrackAsset Track, PlayableNode Node, int Input)> _clips = new();
        private double _lastTime = double.NaN;

        public TimelinePlayableDriver(TimelineAsset timeline, PlayableNode root, GameObject owner)
        {
            _timeline = timeline;
            _root = root;
            _owner = owner;
        }

        public void Add(TimelineClip clip, TrackAsset track, PlayableNode node, int input) => _clips.Add((clip, track, node, input));

        public void Advance(PlayableNode node, float deltaTime)
        {
            var end = _timeline.duration;
            foreach (var (clip, _, clipNode, _) in _clips)
                if (clipNode.Valid && IsActive(clip, node.Time, end))
                    clipNode.AdvanceChildren((float)(deltaTime * clip.timeScale));
        }

        public void Visit(PlayableNode node, FrameData info, object playerData, bool playing)
        {
            var time = node.Time;
            var end = _timeline.duration;
            foreach (var (clip, track, clipNode, input) in _clips)
            {
                if (!clipNode.Valid) continue;
                var active = !track.mutedInHierarchy && IsActive(clip, time, end);
                var weight = active ? clip.Weight(time) : 0f;
                if (input < node.Weights.Count) node.Weights[input] = weight;
                if (!active)
                {
                    clipNode.State = PlayState.Paused;
                    clipNode.PauseTree(info);
                    continue;
                }

                clipNode.State = PlayState.Playing;
                clipNode.Time = clip.ToLocalTime(time);
                clipNode.Visit(weight * info.weight, (float)(info.deltaTime * clip.timeScale), info.effectiveSpeed,
                               Binding(track), playing, info.evaluationType, info.timeLooped);
            }

            if (playing && info.evaluationType == FrameData.EvaluationType.Playback) SendMarkers(_lastTime, time, end, info.timeLooped);
            _lastTime = time;
        }

        public void Seek(PlayableNode node) => _lastTime = double.NaN;

        /// <summary>Inside [start, end); a clip ending at the timeline's end stays active there (the last frame, or held).</summary>
        private static bool IsActive(TimelineClip clip, double time, double timelineEnd)
        {
            // Clip pre- and post-extrapolation are not applied here, unlike Timeline.
            if (time < clip.start - Epsilon) return false;
            if (time < clip.end) return true;
            return clip.end >= timelineEnd - Epsilon && time <= clip.end + Epsilon;
        }

        private Object Binding(TrackAsset track)
        {
            var director = _root.Graph.Director;
            return director != null ? director.GetGenericBinding(track) : null;
        }

        private void SendMarkers(double from, double to, double end, bool looped)
        {
            var due = new List<(IMarker Marker, TrackAsset Track)>();
            foreach (var track in _timeline.AllTracks())
            {
                if (track.mutedInHierarchy) continue;
                foreach (var marker in track.GetMarkers())
                {
                    // Notification flags such as Retroactive and TriggerOnce are not read here,
                    // unlike Timeline.
                    if (marker is not INotification) continue;
                    var t = marker.time;
                    bool hit;
                    if (double.IsNaN(from)) hit = System.Math.Abs(t - to) < Epsilon;
                    else if (looped || to < from) hit = t > from || t <= to;
                    else hit = t > from && t <= to;
                    if (hit && t <= end + Epsilon) due.Add((marker, track));
                }
            }

            foreach (var (marker, track) in due.OrderBy(d => looped && d.Marker.time <= to ? d.Marker.time + end : d.Marker.time))
            {
                var binding = track == _timeline.markerTrack ? null : Binding(track);
                var target = binding switch
                {
                    GameObject go => go,
                    Component c => c.gameObject,
                    _ => _owner
                };
                if (target == null) continue;
                foreach (var receiver in target.GetComponents<INotificationReceiver>())
                {
                    PlayableNode.Call(() => receiver.OnNotify(_root.AsPlayable, (INotification)marker, binding));
                }
            }
        }
    }
}
