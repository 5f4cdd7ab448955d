// Replacement for AudioEngine.AudioEventKey: the inspector-selected name of an audio event, "Bank.Event".
using System;
using UnityEngine;

namespace AudioEngine
{
    [Serializable]
    public class AudioEventKey
    {
        [SerializeField] private string _name = "";

        internal string Name => _name;
    }
}
