using System;
using System.Collections.Generic;

namespace Solbetor.Core
{
    /// <summary>
    /// Process-wide synchronous event bus with one subscriber list per event type.
    /// </summary>
    public static class TaltaLorEventBus
    {
        /// <summary>
        /// Delivers to the handlers subscribed when publishing starts, in subscription order. A
        /// handler may subscribe or unsubscribe (itself or others) meanwhile; that takes effect
        /// from the next publish.
        /// </summary>
        public static void Publish<T>(T evt) where T : struct, ITaltaLorEventBus
        {
            List<Action<T>> handlers = Subscribers<T>.Handlers;

            if (handlers.Count == 0)
            {
                return;
            }

            Action<T>[] snapshot = handlers.ToArray();

            for (int i = 0; i < snapshot.Length; i++)
            {
                snapshot[i](evt);
            }
        }

        public static void Subscribe<T>(Action<T> handler) where T : struct, ITaltaLorEventBus
        {
            if (handler == null)
            {
                return;
            }

            Subscribers<T>.Handlers.Add(handler);
        }

        /// <summary>
        /// Removes one subscription of the handler; delegates made from the same method and target
        /// count as the same handler.
        /// </summary>
        public static void Unsubscribe<T>(Action<T> handler) where T : struct, ITaltaLorEventBus
        {
            if (handler == null)
            {
                return;
            }

            Subscribers<T>.Handlers.Remove(handler);
        }

        private static class Subscribers<T> where T : struct, ITaltaLorEventBus
        {
            public static readonly List<Action<T>> Handlers = new List<Action<T>>();
        }
    }
}
