#nullable enable

using System;
using UnityEngine;

namespace Modules.Cutscene
{
    /// <summary>
    /// Controller for playing cutscenes directly.
    /// </summary>
    [AddComponentMenu("Modules/Cutscenes/Cutscene Director")]
    public sealed class CutsceneDirector : MonoBehaviour, ICutsceneDirector
    {
        /// <summary>
        /// Event called when CutsceneDirector started.
        /// </summary>
        public event Action<ICutscene>? OnStarted;

        /// <summary>
        /// Event called when CutsceneDirector stopped.
        /// </summary>
        public event Action<ICutscene>? OnStopped;

        /// <summary>
        /// Event called when CutsceneDirector paused.
        /// </summary>
        public event Action<ICutscene>? OnPaused;

        /// <summary>
        /// Event called when CutsceneDirector resume.
        /// </summary>
        public event Action<ICutscene>? OnResumed;

        /// <inheritdoc />
        public ICutscene? CurrentCutscene { get; private set; }

        /// <inheritdoc />
        public void Play(ICutscene cutscene)
        {
            // A second Play while one is running is ignored, not queued.
            if (CurrentCutscene != null)
                return;

            // Set before playing so OnStarted handlers and a cutscene that finishes at once see
            // the current cutscene.
            CurrentCutscene = cutscene;
            OnStarted?.Invoke(cutscene);
            CurrentCutscene.Play(OnFinished);
        }

        /// <inheritdoc />
        public void Pause()
        {
            if (CurrentCutscene == null)
                return;

            CurrentCutscene.Pause();
            OnPaused?.Invoke(CurrentCutscene);
        }

        /// <inheritdoc />
        public void Resume()
        {
            if (CurrentCutscene == null)
                return;

            CurrentCutscene.Resume();
            OnResumed?.Invoke(CurrentCutscene);
        }

        /// <inheritdoc />
        public void Stop()
        {
            if (CurrentCutscene == null)
                return;

            // Stop does not call the cutscene's finish callback, so OnStopped is raised here
            // instead.
            CurrentCutscene.Stop();
            OnStopped?.Invoke(CurrentCutscene);
            // Cleared last so OnStopped handlers can still read the cutscene.
            CurrentCutscene = null;
        }

        /// <summary>
        /// Finish callback passed to the cutscene; frees the director for the next Play.
        /// </summary>
        void OnFinished()
        {
            OnStopped?.Invoke(CurrentCutscene!);
            CurrentCutscene = null;
        }
    }
}
