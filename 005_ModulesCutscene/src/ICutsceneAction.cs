/*
 * A single step a cutscene runs, such as a reaction or listener action.
 */
#nullable enable

namespace Modules.Cutscene
{
    public interface ICutsceneAction
    {
        void Invoke();
    }
}
