using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Inactive root that gameplay entities spawn under, shown by the warmup once its services have
    /// run.
    /// </summary>
    public sealed class YuGfGamePlayContainer : TaltaLorSingleton<YuGfGamePlayContainer>
    {
        public void Show() => gameObject.SetActive(true);
    }
}
