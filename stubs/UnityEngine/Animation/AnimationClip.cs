// Stand-in for UnityEngine.AnimationClip: a named clip with a length, frame rate, looping flag and events. No curves
// are sampled. Unlike Unity, length and isLooping are settable, so a test can make a clip of a given length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> _events = new();
        private float _length;

        public AnimationClip() { }

        /// <summary>Seconds. Settable in the stand-in only (Unity derives it from the curves).</summary>
        public float length
        {
            get => _length;
            set => _length = Mathf.Max(0f, value);
        }

        /// <summary>Settable in the stand-in only (Unity takes it from the clip's Loop Time setting).</summary>
        public bool isLooping { get; set; }

        public void AddEvent(AnimationEvent evt) => _events.Add(evt);

        internal List<AnimationEvent> EventList => _events;
    }
}
