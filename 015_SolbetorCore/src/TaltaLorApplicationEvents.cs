/*
 * Republishes Unity's application pause, resume and quit callbacks as C# events; a pauseStatus of
 * true raises OnPaused, and false raises OnResumed.
 */
using System;

namespace Solbetor.Core
{
    public class TaltaLorApplicationEvents : TaltaLorMonoBehaviour
    {
        public event Action OnPaused;
        public event Action OnResumed;
        public event Action OnQuit;

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus) OnPaused?.Invoke();
            else OnResumed?.Invoke();
        }

        private void OnApplicationQuit()
        {
            OnQuit?.Invoke();
        }
    }
}
