using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Inactive root of a level's world, shown by the warmup once its services have run.
    /// </summary>
    public sealed class YuGfGameWorldContainer : TaltaLorMonoBehaviour
    {
        public void Show() => gameObject.SetActive(true);
    }
}
