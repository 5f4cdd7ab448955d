#nullable enable

namespace Modules.Cutscene
{
    /// <summary>
    /// Base of the behaviours a cutscene notifies when its state changes.
    /// </summary>
    public interface ICutsceneBehaviour
    {
    }
}
