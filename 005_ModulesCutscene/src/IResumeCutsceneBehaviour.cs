#nullable enable

namespace Modules.Cutscene
{
    /// <summary>
    /// Controller interface for filter events on resume.
    /// </summary>
    public interface IResumeCutsceneBehaviour : ICutsceneBehaviour
    {
        /// <summary>
        /// Called before the timeline resumes.
        /// </summary>
        void OnResume(ICutscene cutscene);
    }
}
