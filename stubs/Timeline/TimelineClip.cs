// Stand-in for UnityEngine.Timeline.TimelineClip: a PlayableAsset placed on a track at start for duration, with
// ease-in/out durations (its weight rises and falls linearly over them).
using System;
using UnityEngine;

namespace UnityEngine.Timeline
{
    /// <summary>
    /// Ease weights rise and fall linearly here, while Timeline's default mix curves ease in and
    /// out.
    /// </summary>
    [Serializable]
    public class TimelineClip
    {
        public const double kDefaultClipDurationInSeconds = 5d;

        [SerializeField] private double m_Start;
        [SerializeField] private double m_Duration = kDefaultClipDurationInSeconds;
        [SerializeField] private double m_ClipIn;
        [SerializeField] private double m_TimeScale = 1d;
        [SerializeField] private double m_EaseInDuration;
        [SerializeField] private double m_EaseOutDuration;
        [SerializeField] private Object m_Asset;

        internal TimelineClip() { }

        public double start
        {
            get => m_Start;
            set => m_Start = Math.Max(0d, value);
        }

        public double duration
        {
            get => m_Duration;
            set => m_Duration = Math.Max(0d, value);
        }

        public double end => m_Start + m_Duration;

        public double timeScale
        {
            get => m_TimeScale;
            set => m_TimeScale = value > 0d ? value : 1d;
        }

        /// <summary>The PlayableAsset the clip plays.</summary>
        public Object asset
        {
            get => m_Asset;
            set => m_Asset = value;
        }

        public double easeInDuration
        {
            get => m_EaseInDuration;
            set => m_EaseInDuration = Math.Max(0d, Math.Min(value, m_Duration - m_EaseOutDuration));
        }

        public double easeOutDuration
        {
            get => m_EaseOutDuration;
            set => m_EaseOutDuration = Math.Max(0d, Math.Min(value, m_Duration - m_EaseInDuration));
        }

        public double ToLocalTime(double time) => (time - m_Start) * m_TimeScale + m_ClipIn;

        /// <summary>1 inside the clip, rising linearly over the ease-in and falling over the ease-out.</summary>
        internal float Weight(double time)
        {
            var weight = 1d;
            // Start 2, ease-in 1, time 2.25 gives 0.25 here; Timeline's default curve gives about
            // 0.16.
            if (m_EaseInDuration > 0d) weight = Math.Min(weight, (time - m_Start) / m_EaseInDuration);
            if (m_EaseOutDuration > 0d) weight = Math.Min(weight, (end - time) / m_EaseOutDuration);
            return (float)Math.Max(0d, Math.Min(1d, weight));
        }
    }
}
