namespace Solbetor.Core
{
    /// <summary>
    /// "Button held for N seconds" detector. Its callers so far only construct it.
    /// </summary>
    public class TaltaLorInputHeld
    {
        private readonly float _seconds;

        public TaltaLorInputHeld(float seconds)
        {
            _seconds = seconds;
        }
    }
}
