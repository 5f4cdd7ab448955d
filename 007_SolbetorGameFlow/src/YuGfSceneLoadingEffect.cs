using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Effect object (spinner or particles) under the loading screen, shown while a scene loads.
    /// </summary>
    public sealed class YuGfSceneLoadingEffect : TaltaLorMonoBehaviour
    {
    }
}
