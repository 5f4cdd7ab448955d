using Solbetor.Core;

namespace Solbetor.Common
{
    /// <summary>
    /// Hears the phases of the <see cref="TaltaLorPhysicsAutoDisappear"/> on the same object.
    /// </summary>
    public abstract class TaltaLorPhysicsAuthDisappearBinder : TaltaLorMonoBehaviour
    {
        protected TaltaLorPhysicsAutoDisappear Disappear => GetComponent<TaltaLorPhysicsAutoDisappear>();

        protected abstract void DisappearEnd();

        protected abstract void DisappearBeginAfterStoppedOrLifetime();

        internal void OnDisappearBegin() => DisappearBeginAfterStoppedOrLifetime();

        internal void OnDisappearEnd() => DisappearEnd();
    }
}
