#nullable enable

namespace Modules.Cutscene
{
    /// <summary>
    /// Controller interface for filter events on stop.
    /// </summary>
    public interface IStopCutsceneBehaviour : ICutsceneBehaviour
    {
        /// <summary>
        /// Called on both natural end and explicit stop.
        /// </summary>
        void OnStop(ICutscene cutscene);
    }
}
