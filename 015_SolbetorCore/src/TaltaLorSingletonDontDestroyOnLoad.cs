namespace Solbetor.Core
{
    /// <summary>
    /// Singleton kept across scene loads. The copy that comes with a reloaded scene is destroyed
    /// with its object, without AwakeOnce, StartOnce or OnDestroySafe running for it.
    /// </summary>
    public abstract class TaltaLorSingletonDontDestroyOnLoad<T> : TaltaLorSingletonBase<T>
        where T : TaltaLorSingletonDontDestroyOnLoad<T>
    {
        private protected override bool KeepAcrossScenes => true;
    }
}
