// Replacement for AudioEngine.AudioEventPlayer: a component that plays one bank event (its handle) at a time; switching the event replaces the handle.
using UnityEngine;

namespace AudioEngine
{
    public class AudioEventPlayer : MonoBehaviour
    {
        [SerializeField] private AudioEventKey _eventKey = new();

        private string _key;
        private AudioEventHandle _handle;

        /// <summary>(Re)starts the current event from the start: the inspector's key until PlayHandleByKey names another.</summary>
        public void PlayHandle()
        {
            _handle.Dispose();
            _handle = AudioSystem.Instance ? AudioSystem.Instance.CreateEvent(_key ?? _eventKey.Name) : default;
            _handle.Play();
        }

        public void PlayHandleByKey(string key)
        {
            _key = key;
            PlayHandle();
        }

        public void StopHandle() => _handle.Stop();
    }
}
