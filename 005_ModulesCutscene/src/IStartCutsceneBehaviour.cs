#nullable enable

namespace Modules.Cutscene
{
    /// <summary>
    /// Controller interface for filter events on play.
    /// </summary>
    public interface IStartCutsceneBehaviour : ICutsceneBehaviour
    {
        /// <summary>
        /// Called before the timeline starts playing.
        /// </summary>
        void OnStart(ICutscene cutscene);
    }
}
