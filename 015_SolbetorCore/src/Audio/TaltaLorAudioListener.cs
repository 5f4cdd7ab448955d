/*
 * Provides one cached AudioListener through a singleton and lets callers reparent it. SetParent
 * reads the lazy property, so calling it is enough to find or create the listener first.
 */
using UnityEngine;

namespace Solbetor.Core.Audio
{
    public class TaltaLorAudioListener : TaltaLorSingleton<TaltaLorAudioListener>
    {
        private AudioListener _audioListener;
            
        public AudioListener AudioListener
        {
            get
            {
                // Unity's destroyed-object check treats a cached listener that has since been
                // destroyed as missing, so the search runs again and includes inactive objects.
                if (!_audioListener)
                {
                    _audioListener = FindAnyObjectByType<AudioListener>(FindObjectsInactive.Include);
                    
                    if (!_audioListener)
                    {
                        // A listener is added only when none exists at all: on the main camera's
                        // object if there is one, otherwise on this singleton's own object.
                        if (Camera.main != null)
                        {
                            _audioListener = Camera.main.gameObject.AddComponent<AudioListener>();
                        }
                        else
                        {
                            _audioListener = gameObject.AddComponent<AudioListener>();    
                        }
                    }
                }

                return _audioListener;
            }
        }

        public void SetParent(Transform parent, Vector3 offset)
        {
            if (!AudioListener)
            {
                return;
            }

            this.AudioListener.transform.SetParent(parent);
            // The offset is set after reparenting, so it is measured in the new parent's local
            // space.
            this.AudioListener.transform.localPosition = offset;
        }
    }
}
