// Stand-in for UnityEngine.AudioClip: length from samples and frequency, and a load state that loads in one frame.
using System;
using Cysharp.Threading.Tasks;

namespace UnityEngine
{
    public enum AudioDataLoadState
    {
        Unloaded = 0,
        Loading = 1,
        Loaded = 2,
        Failed = 3
    }

    public sealed class AudioClip : Object
    {
        private AudioDataLoadState _loadState = AudioDataLoadState.Loaded;
        private int _loadFrame;
        private int _loadGeneration;

        private AudioClip()
        {
        }

        public int samples { get; private set; }
        public int frequency { get; private set; }

        /// <summary>Seconds.</summary>
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        /// <summary>A load asked for becomes Loaded on the next frame.</summary>
        public AudioDataLoadState loadState
        {
            get
            {
                if (_loadState == AudioDataLoadState.Loading && (Time.frameCount > _loadFrame || _loadGeneration != UniTaskLoop.Generation))
                    _loadState = AudioDataLoadState.Loaded;
                return _loadState;
            }
        }

        public bool LoadAudioData()
        {
            if (loadState != AudioDataLoadState.Unloaded && _loadState != AudioDataLoadState.Failed) return true;
            _loadState = AudioDataLoadState.Loading;
            _loadFrame = Time.frameCount;
            _loadGeneration = UniTaskLoop.Generation;
            return true;
        }

        public bool UnloadAudioData()
        {
            _loadState = AudioDataLoadState.Unloaded;
            return true;
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            // The channel count and the stream flag are only checked or dropped, never kept,
            // unlike Unity, whose clip reports its channels.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }
}
