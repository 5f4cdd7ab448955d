/*
 * Debug helper that forwards Play and Stop to the AudioSource on the same object. When _drawLine
 * is ticked, it draws a red line each frame from this object to an AudioListener that was found
 * once in Awake.
 */
using UnityEngine;

namespace Solbetor.Core.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public sealed class TaltaLorAudioSourceDebug : TaltaLorMonoBehaviour
    {
        [SerializeField] private bool _drawLine;
        
        private AudioSource _audioSource;
        private AudioListener _audioListener;
        
        private void Awake()
        {
            this._audioSource = base.GetComponent<AudioSource>();
            this._audioListener = FindAnyObjectByType<AudioListener>(FindObjectsInactive.Include);
        }

        public void Play()
        {
            this._audioSource.Play();
        }

        public void Stop()
        {
            this._audioSource.Stop();
        }

        private void Update()
        {
            if (!_drawLine)
            {
                return;
            }

            // Debug.DrawLine lasts a single frame by default, so it has to be redrawn on every
            // Update.
            Debug.DrawLine(transform.position, _audioListener.transform.position, Color.red);
        }
    }
}
