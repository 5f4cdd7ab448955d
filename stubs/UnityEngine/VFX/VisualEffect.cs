// Stand-in for UnityEngine.VFX.VisualEffect: Play/Stop/Reinit switch whether its systems are awake.
namespace UnityEngine.VFX
{
    public sealed class VisualEffect : Behaviour
    {
        private bool _awake;

        /// <summary>Sends the play event: the systems wake up.</summary>
        public void Play()
        {
            if (isActiveAndEnabled) _awake = true;
        }

        /// <summary>Sends the stop event: the systems go to sleep.</summary>
        public void Stop() => _awake = false;

        /// <summary>Restarts the effect from a fresh state and sends its initial (play) event.</summary>
        public void Reinit() => _awake = isActiveAndEnabled;
    }
}
