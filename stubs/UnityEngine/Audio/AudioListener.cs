// Stand-in for UnityEngine.AudioListener (volume, pause) and the audio clock the sources play by.
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace UnityEngine
{
    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioListener : AudioBehaviour
    {
    }

    /// <summary>
    /// Audio plays in real (unscaled) time like Unity's, and stands still while AudioListener.pause is set.
    /// Also wakes and stops sources once a frame as their GameObjects become active or inactive.
    /// </summary>
    internal static class AudioClock
    {
        private static int _generation = -1;
        private static float _pausedTotal;
        private static float _pausedAt;
        private static readonly List<AudioSource> Sources = new();
        private static readonly Ticker FrameTicker = new();

        internal static bool Paused;

        internal static float Now
        {
            get
            {
                Sync();
                return (Paused ? _pausedAt : Time.unscaledTime) - _pausedTotal;
            }
        }

        /// <summary>Drops what an engine reset left behind.</summary>
        internal static void Sync()
        {
            if (_generation == UniTaskLoop.Generation) return;
            _generation = UniTaskLoop.Generation;
            _pausedTotal = _pausedAt = 0f;
            Paused = false;
            Sources.Clear();
            UniTaskLoop.Add(PlayerLoopTiming.PostLateUpdate, FrameTicker);
        }

        internal static void Register(AudioSource source)
        {
            Sync();
            Sources.Add(source);
        }

        private sealed class Ticker : IPlayerLoopItem
        {
            public bool MoveNext()
            {
                if (_generation != UniTaskLoop.Generation) return false;
                Sources.RemoveAll(s => s is null || s.IsDestroyed);
                foreach (var source in Sources.ToArray())
                    source.Refresh();
                return true;
            }
        }
    }
}
