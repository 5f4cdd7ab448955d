#nullable enable

using System;

namespace Modules.Cutscene
{
    /// <summary>
    /// Coordinates one cutscene at a time and relays its state changes.
    /// </summary>
    public interface ICutsceneDirector
    {
        event Action<ICutscene>? OnStarted;
        event Action<ICutscene>? OnStopped;
        event Action<ICutscene>? OnPaused;
        event Action<ICutscene>? OnResumed;

        /// <summary>
        /// Null when no cutscene is running.
        /// </summary>
        ICutscene? CurrentCutscene { get; }

        /// <summary>
        /// Plays cutscene if no cutscene is currently playing.
        /// </summary>
        void Play(ICutscene cutscene);

        /// <summary>
        /// Pauses current cutscene.
        /// </summary>
        void Pause();

        /// <summary>
        /// Resumes current cutscene.
        /// </summary>
        void Resume();

        /// <summary>
        /// Stops current cutscene.
        /// </summary>
        void Stop();
    }
}
