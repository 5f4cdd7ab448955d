// Stand-in for UnityEngine.Timeline.IMarker/Marker: a point in time on a track. Markers that are INotifications are
// sent by the playing director as its playhead passes them.
using System;
using UnityEngine;

namespace UnityEngine.Timeline
{
    public interface IMarker
    {
        double time { get; set; }
    }

    public abstract class Marker : ScriptableObject, IMarker
    {
        [SerializeField] private double m_Time;

        public double time
        {
            get => m_Time;
            set => m_Time = Math.Max(0d, value);
        }
    }
}
