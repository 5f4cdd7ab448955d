using System;

namespace Solbetor.Core
{
    /// <summary>
    /// Holder that forwards bus events of one type to <see cref="OnEvent"/> while subscribed.
    /// </summary>
    public class TaltaLorEventBusListener<T> where T : struct, ITaltaLorEventBus
    {
        private readonly Action<T> _handler;
        private bool _isSubscribed;

        public event Action<T> OnEvent;

        public TaltaLorEventBusListener()
        {
            _handler = Forward;
        }

        /// <summary>
        /// A second call while subscribed does nothing, so each event is forwarded once.
        /// </summary>
        public void Subscribe()
        {
            if (_isSubscribed)
            {
                return;
            }

            _isSubscribed = true;
            TaltaLorEventBus.Subscribe(_handler);
        }

        public void Unsubscribe()
        {
            if (!_isSubscribed)
            {
                return;
            }

            _isSubscribed = false;
            TaltaLorEventBus.Unsubscribe(_handler);
        }

        private void Forward(T evt)
        {
            // An event already being delivered when Unsubscribe ran is not forwarded any more.
            if (!_isSubscribed)
            {
                return;
            }

            OnEvent?.Invoke(evt);
        }
    }
}
