// Stand-in for UnityEngine.VFX.VisualEffect: Play/Stop/Reinit are taken; nothing is simulated or drawn.
namespace UnityEngine.VFX
{
    public sealed class VisualEffect : Behaviour
    {
        public void Play() { }

        public void Stop() { }

        public void Reinit() { }
    }
}
