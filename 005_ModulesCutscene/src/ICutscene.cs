#nullable enable

using System;

namespace Modules.Cutscene
{
    /// <summary>
    /// Cutscene.
    /// </summary>
    public interface ICutscene
    {
        /// <summary>
        /// Event called when cutscene played.
        /// </summary>
        event Action<ICutscene>? OnPlay;

        /// <summary>
        /// Event called when cutscene paused.
        /// </summary>
        event Action<ICutscene>? OnPause;

        /// <summary>
        /// Event called when cutscene resumed.
        /// </summary>
        event Action<ICutscene>? OnResume;

        /// <summary>
        /// Event called when cutscene finished.
        /// </summary>
        event Action<ICutscene>? OnFinished;

        /// <summary>
        /// Event called when custom event happened.
        /// </summary>
        event Action<string>? OnEvent;

        /// <summary>
        /// Name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The callback runs when the cutscene ends on its own, not when Stop is called.
        /// </summary>
        void Play(Action onFinished);
        void Pause();
        void Resume();
        /// <summary>
        /// Stop raises OnFinished but does not run the Play callback.
        /// </summary>
        void Stop();
    }
}
