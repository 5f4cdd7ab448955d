using System;

namespace Solbetor.Core
{
    /// <summary>
    /// Follows a bool from call to call. Process runs a branch for the value on every call;
    /// ProcessInOut runs a callback only when the value has changed since the last call (or since
    /// the initial value).
    /// </summary>
    public class TaltaLorStateTracker
    {
        private bool _value;

        public TaltaLorStateTracker(bool initial)
        {
            _value = initial;
        }

        public void Process(bool value, Action whileTrue, Action whileFalse)
        {
            _value = value;

            if (value)
                whileTrue?.Invoke();
            else
                whileFalse?.Invoke();
        }

        /// <summary>
        /// onEnter runs on a change to true, onExit on a change to false.
        /// </summary>
        public void ProcessInOut(bool value, Action onEnter, Action onExit)
        {
            if (value == _value)
                return;

            _value = value;

            if (value)
                onEnter?.Invoke();
            else
                onExit?.Invoke();
        }
    }
}
