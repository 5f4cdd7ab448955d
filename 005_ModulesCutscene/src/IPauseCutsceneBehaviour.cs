#nullable enable

namespace Modules.Cutscene
{
    /// <summary>
    /// Controller interface for filter events on pause.
    /// </summary>
    public interface IPauseCutsceneBehaviour : ICutsceneBehaviour
    {
        /// <summary>
        /// Called before the timeline is paused.
        /// </summary>
        void OnPause(ICutscene cutscene);
    }
}
