// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup: exposed parameters held by name.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new();

        /// <summary>Not Unity's (a mixer is an asset there): lets a test or the Player make one.</summary>
        public AudioMixer()
        {
        }

        public bool SetFloat(string name, float value)
        {
            if (string.IsNullOrEmpty(name)) return false;
            _parameters[name] = value;
            return true;
        }

        /// <summary>False, with 0, for a parameter never set.</summary>
        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name ?? "", out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; }

        /// <summary>Not Unity's (a group is part of a mixer asset there): lets a test or the Player make one.</summary>
        public AudioMixerGroup(AudioMixer audioMixer = null)
        {
            this.audioMixer = audioMixer;
        }
    }
}
