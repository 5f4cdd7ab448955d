// Replacement for AudioEngine.AudioBank: an asset of named events, each with its clip; an event's key is "<bank name>.<event name>".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudioEngine
{
    public class AudioBank : ScriptableObject
    {
        [Serializable]
        public class AudioBankEvent
        {
            public string name = "";
            public AudioClip clip;
        }

        [SerializeField] private List<AudioBankEvent> _events = new();

        internal IEnumerable<AudioBankEvent> Events => _events;
    }
}
