namespace Solbetor.Core
{
    /// <summary>
    /// Singleton that lives with its scene. A second instance in the scene loses its component.
    /// </summary>
    public abstract class TaltaLorSingleton<T> : TaltaLorSingletonBase<T> where T : TaltaLorSingleton<T>
    {
        private protected override bool KeepAcrossScenes => false;
    }
}
